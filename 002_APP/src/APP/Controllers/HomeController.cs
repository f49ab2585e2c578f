/*
 * Serves the home, privacy and error pages, plus a Login action that writes the ShowLogin session
 * flag and then redirects back to Index.
 */
using System;
using System.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using App.Models;


namespace App.Controllers
{
    public class HomeController : Controller
    {

        private readonly ILogger<HomeController> _logger;

        public HomeController(ILogger<HomeController> logger)
        {
            _logger = logger;
        }

        public IActionResult Index()
        {            
            return View();
        }

        public IActionResult Login()
        {
            HttpContext.Session.SetString("ShowLogin", "false");           
            return RedirectToAction("Index");             
        }

        public IActionResult Privacy()
        {
            return View();
        }

        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            // The request id comes from the current diagnostics Activity and falls back to the
            // ASP.NET trace identifier when no activity is running.
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }
    }
}
