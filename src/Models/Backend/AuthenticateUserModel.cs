/*
 * Holds a username and password as plain strings; no validation attributes are applied.
 */
using System.ComponentModel.DataAnnotations;

namespace ClientCMS.Business.Models.Backend
{
    public class AuthenticateUserModel
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
