/*
 * Two actions: Index renders the form view, and Save joins the first and last name with no
 * separator into ViewBag.daten for its view.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace App.Controllers
{
    public class FormController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }

        public IActionResult Save(string firstname, string lastname)
        {

            this.ViewBag.daten = firstname + lastname;
            return View();
        }
    }
}
