/*
 * Backs a data grid of users. Each action first requires the session flag set by LoginController,
 * then forwards the request to the back-end "user" service through a new HttpClientHelper.
 * UrlDatasource fetches the whole user list and applies the grid's search, sort, filter and paging
 * on the web server. Update, Insert and Remove pass a single record or key to the service with
 * PUT, POST or DELETE. Any service failure becomes HTTP 502, and a session that is not logged in
 * gets 401 before the service is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using App.Helper;
using BWPMModels;
using Newtonsoft.Json;
using Syncfusion.EJ2.Base;
using App.Models;


namespace App.Controllers
{
    public class UserController : Controller
    {
        // Set by LoginController once the service has accepted the user name and password.
        private bool LoggedIn => HttpContext.Session.GetString("LoggedIn") == "True";

        public IActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public IActionResult UrlDatasource([FromBody] DataManagerRequest dm)
        {
            if (!LoggedIn)
            {
                return Unauthorized();
            }

            HttpClientHelper httpClientHelper = new HttpClientHelper();

            httpClientHelper.CallService("user", "", "GET");

            if (!httpClientHelper.Results.resultstatus)
            {
                return StatusCode(502);
            }

            List<BWPMModels.User> DataSource;

            // The empty argument fetches every user on each request, and all query work below is
            // done in memory.
            DataSource = JsonConvert.DeserializeObject<List<BWPMModels.User>>(httpClientHelper.Results.daten);

            this.ViewBag.DataSource = DataSource;

            IEnumerable DataSource1 = DataSource;

            DataOperations operation = new DataOperations();

            // Search, sort and filter run before counting, so the count covers all matching rows
            // rather than one page: 50 users filtered to 20, with Skip 10 and Take 10, return 10
            // rows and count 20.
            if (dm.Search != null && dm.Search.Count > 0)
            {
                DataSource1 = operation.PerformSearching(DataSource1, dm.Search);
            }
            if (dm.Sorted != null && dm.Sorted.Count > 0)
            {
                DataSource1 = operation.PerformSorting(DataSource1, dm.Sorted);
            }
            if (dm.Where != null && dm.Where.Count > 0)
            {
                // Every Where condition is combined with the operator of the first one.
                DataSource1 = operation.PerformFiltering(DataSource1, dm.Where, dm.Where[0].Operator);
            }

            int count = DataSource1.Cast<BWPMModels.User>().Count();

            // A zero Skip or Take is treated as not requested, so Take 0 returns all remaining
            // rows rather than none.
            if (dm.Skip != 0)
            {
                DataSource1 = operation.PerformSkip(DataSource1, dm.Skip);          
            }
            if (dm.Take != 0)
            {
                DataSource1 = operation.PerformTake(DataSource1, dm.Take);
            }

            // RequiresCounts selects the result and count shape the grid needs for paging;
            // otherwise the bare array is returned.
            return dm.RequiresCounts ? Json(new { result = DataSource1, count = count }) : Json(DataSource1);
        }

   
        //Update the records
        public Microsoft.AspNetCore.Mvc.ActionResult Update([FromBody] ICRUDModel<BWPMModels.User> value)
        {
            if (!LoggedIn)
            {
                return Unauthorized();
            }

            HttpClientHelper httpClientHelper = new HttpClientHelper();

            BWPMModels.User user = value.value;

            // The record's ID goes in as the service argument and the full record as the body. The
            // response is the record as posted, not what the service stored.
            httpClientHelper.CallService("user",
                                         user.ID.ToString(),
                                         "PUT",
                                         value.value);

            if (httpClientHelper.Results.resultstatuscode != "OK")
            {
                return StatusCode(502);
            }
 
            return Json(value.value);
        }

        //Create new record
        public Microsoft.AspNetCore.Mvc.ActionResult Insert([FromBody] ICRUDModel<BWPMModels.User> value)
        {
            if (!LoggedIn)
            {
                return Unauthorized();
            }

            HttpClientHelper httpClientHelper = new HttpClientHelper();

            BWPMModels.User user = value.value;

            httpClientHelper.CallService("user",
                                         "",
                                         "POST",
                                         user);

            if (httpClientHelper.Results.resultstatuscode != "OK")
            {
                return StatusCode(502);
            }

            return Json(value.value);
        }


        //Delete records
        public Microsoft.AspNetCore.Mvc.ActionResult Remove([FromBody] CRUDModel<BWPMModels.User> value)
        {
            if (!LoggedIn)
            {
                return Unauthorized();
            }

            HttpClientHelper httpClientHelper = new HttpClientHelper();

            // Only the key is sent, and the response echoes the request model back to the grid.
            httpClientHelper.CallService("user",
                                         value.Key.ToString(),
                                         "DELETE");

            if (httpClientHelper.Results.resultstatuscode != "OK")
            {
                return StatusCode(502);
            }
            return Json(value);
        }
    }
}
