/*
 * Looks up a user for sign-in by matching user name or email together with the password, using the
 * database context it inherits from the base class.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace ClientCMS.Business.Backend.Account
{
    public class AccountControllerBusiness : BaseBusiness
    {
        public AccountControllerBusiness(EFGCMSContext context) : base(context)
        {
        }


        public User AuthenticateUser(string userNameOrEmail, string password)
        {
            User user = null;

            try
            {
                // Both sides are trimmed and lower-cased, so " Admin " matches "admin". The
                // password must match exactly, rows with IsDeleted equal to 1 are skipped, and any
                // exception leaves the result null.
                user = Context.User.Where(s => ((s.UserName.Trim().ToLower() == userNameOrEmail.Trim().ToLower()) ||
                (s.Email.Trim().ToLower() == userNameOrEmail.Trim().ToLower())) &&
                (s.Password == password) && (s.IsDeleted != 1)).FirstOrDefault();

            }
            catch (Exception ex){ }

            return user;
        }
    }
}
