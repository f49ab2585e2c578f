/*
 * Builds the site menu from AppMenuItem.MenuItems("1") when the component is created. On each
 * render it appends a Login entry pointing to /Home/Login unless the session says the user is
 * logged in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using App.Models;
using System;
using Microsoft.AspNetCore.Http;



namespace APP.ViewComponents
{
    public class MenuItemsViewComponent : ViewComponent
    {
        List<Object> menuItems = new List<Object>();
        public MenuItemsViewComponent()
        {

            menuItems = AppMenuItem.MenuItems("1");

            this.ViewBag.menuitems = menuItems;          
        }
     
        public async Task<IViewComponentResult> InvokeAsync()
        {          
            string sLoggedIn = "";
            // Reading the session throws when session state is not available, so any failure
            // counts as not logged in.
            try
            {
                sLoggedIn = HttpContext.Session.GetString("LoggedIn");
            }
            catch
            {
                sLoggedIn = "";
            }

            // A null, empty or "False" value shows the Login entry; any other value, such as the
            // "True" set by LoginController, hides it.
            if (string.IsNullOrEmpty(sLoggedIn) || sLoggedIn == "False" )
            {

                menuItems.Add(
                    new AppMenuItem()
                    {
                        id = "999",
                        text = "Login",
                        parentId = "",
                        url = "/Home/Login",
                    });

            }
          
            this.ViewBag.menuitems = menuItems;

            return await Task.FromResult(View("MenuItems", menuItems));      
        }
    }
}
