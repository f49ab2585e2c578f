/*
 * Fetches one menu type's items from the service and turns each into a flat item that points to
 * its parent through parentId. The caller gets them as plain objects, or none when the service
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Helper;
using Newtonsoft.Json;

namespace App.Models
{
    public class AppMenuItem
    {
        public string id { get; set; }
        public string text { get; set; }
        public string parentId { get; set; }
        public string url { get; set; }

        // The service's menu items of the given menu type; an empty list when it does not answer.
        public static List<Object> MenuItems(string menutype)
        {
            HttpClientHelper httpClientHelper = new HttpClientHelper();

            httpClientHelper.CallService("menuitem", menutype, "GET");

            if (!httpClientHelper.Results.resultstatus)
            {
                return new List<Object>();
            }

            // Each service item's ID, text, parentId and url are copied over, and the result is
            // cast to Object to match the return type.
            return JsonConvert.DeserializeObject<List<BWPMModels.MenuItem>>(httpClientHelper.Results.daten)
                .Select(m => (Object)new AppMenuItem { id = m.ID, text = m.text, parentId = m.parentId, url = m.url })
                .ToList();
        }
    }
}
