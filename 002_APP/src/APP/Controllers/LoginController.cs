/*
 * Checks a user name and password against the back-end "user" service. On success it marks the
 * session as logged in, which UserController requires for every data action.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using APP.Models;
using APP.Controllers;
using App.Helper;
using BWPMModels;
using Newtonsoft.Json;

namespace APP.Controllers
{
    public class LoginController : Controller
    {

        public IActionResult Index()
        {      
            return View();
        }


        public IActionResult Login(LoginModel model)
        {
            HttpClientHelper httpClientHelper = new HttpClientHelper();

            string sUserName = model.UserName;
            string sPassword = model.Password;

            httpClientHelper.CallService("user", sUserName + "," + sPassword, "GET");
            // A successful call that returns the empty JSON array "[]" means no matching user, so
            // both conditions must hold.
            if (httpClientHelper.Results.resultstatus && httpClientHelper.Results.daten!= "[]")
            {
                HttpContext.Session.SetString("ShowLogin", "False");
                HttpContext.Session.SetString("LoggedIn", "True");
                return Json(new { result = true });
            }
            else
            {
                // Failure returns a message string rather than false, so callers must test result
                // for true.
                return Json(new { result = "Kann nicht angemeldet werden!" });
            }
           
        }

    }
}
