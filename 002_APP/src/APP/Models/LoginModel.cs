/*
 * Carries the user name and password posted to LoginController.Login.
 */
using System.ComponentModel.DataAnnotations;

namespace APP.Models
{
    // Account Model
    public class LoginModel
    {     
        public string UserName { get; set; }

        public string Password { get; set; }

    }
}
