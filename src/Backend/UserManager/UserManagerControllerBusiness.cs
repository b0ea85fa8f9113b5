/*
 * Back-office user management on the User table: listing, creating, editing, soft-deleting, and
 * checking for duplicate user names and emails. A user counts as live when IsDeleted is not 1;
 * Delete sets it to 1 and keeps the row. Add and both edit methods store the result of
 * StringHelper.MD5Hash instead of the password as given. Edit and EditProfile keep the stored
 * value when the new password is blank. Add and Edit make no uniqueness check themselves; the four
 * *IsExist methods answer that question separately. Every method catches any exception and returns
 * null or false.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Common.Helpers;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.UserManager
{
    public class UserManagerControllerBusiness : BaseBusiness
    {
        public UserManagerControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        public List<User> GetUsers()
        {
            List<User> users = null;
            try
            {
                // IsDeleted != 1 treats any other value, including 0, as live.
                users = Context.User.Where(d => d.IsDeleted != 1).ToList();
            }
            catch (Exception ex)
            {

            }
            return users;
        }
        public bool Add(UserViewModel userViewModel)
        {
            bool response = false;
            try
            {
                // Creationdate is stamped with local time, IsDeleted starts at 0, and the password
                // from the view model is passed through StringHelper.MD5Hash so only the hash is
                // kept. The caller supplies RoleId.
                var user = new Data.Models.POCO.User()
                {
                    Creationdate = DateTime.Now,
                    DisplayName = userViewModel.DisplayName,
                    Email = userViewModel.Email,
                    IsDeleted = 0,
                    MobileNumber = userViewModel.MobileNumber,
                    Password = new StringHelper().MD5Hash(userViewModel.Password),
                    UserName = userViewModel.UserName,
                    ProfileImagePath = userViewModel.ProfileImagePath,
                    RoleId = userViewModel.RoleId,
                };
                Context.User.Add(user);
                response = Context.SaveChanges() > 0;
            }
            catch (Exception ex)
            {

            }
            return response;
        }
        public bool Edit(UserEditViewModel userEditViewModel)
        {
            bool response = false;
            try
            {

                var user = Context.User.Where(s => s.IsDeleted != 1 && s.Id == userEditViewModel.Id).FirstOrDefault();
                if (user != null)
                {
                    // Reassigning the Id the row was just matched on does not change which row is
                    // updated.
                    user.Id = userEditViewModel.Id;
                    user.MobileNumber = userEditViewModel.MobileNumber;
                    user.DisplayName = userEditViewModel.DisplayName;
                    user.UserName = userEditViewModel.UserName;
                    user.RoleId = userEditViewModel.RoleId;
                    // A blank or whitespace-only password keeps the stored hash; Email is not
                    // changed by Edit.
                    if (!string.IsNullOrWhiteSpace(userEditViewModel.Password))
                    {
                        user.Password = new StringHelper().MD5Hash(userEditViewModel.Password);
                    }
                    user.ProfileImagePath = userEditViewModel.ProfileImagePath;
                    // Update marks the whole entity modified, and success means at least one row
                    // was written; an unknown or deleted id returns false without saving.
                    Context.User.Update(user);
                    response = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        public User GetById(int id)
        {
            User user = null;
            try
            {
                user = Context.User.Where(d => d.IsDeleted != 1 && d.Id == id).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }
            return user;
        }

        public bool UserNameIsExist(string username)
        {
            bool response = false;
            try
            {
                // Both sides are trimmed and lower-cased before comparing, so " Admin " and
                // "admin" count as the same name; deleted users are ignored, so their names can be
                // reused.
                response = Context.User.Any(s => s.IsDeleted != 1 && s.UserName.Trim().ToLower() == username.Trim().ToLower());
            }
            catch (Exception ex)
            {

            }
            return response;
        }
        public bool EmailIsExist(string email)
        {
            bool response = false;
            try
            {
                // Uses the same trim and lower-case comparison as UserNameIsExist, applied to
                // Email.
                response = Context.User.Any(s => s.IsDeleted != 1 && s.Email.Trim().ToLower() == email.Trim().ToLower());
            }
            catch (Exception ex)
            {

            }
            return response;
        }
        public bool UserNameIsExistEdit(string username, int id)
        {
            bool response = false;
            try
            {
                // Same comparison as UserNameIsExist, but the user with the given id is excluded,
                // so an edit that keeps the user's own name is not reported as a duplicate.
                response = Context.User.Any(s => s.IsDeleted != 1 && s.UserName.Trim().ToLower() == username.Trim().ToLower() && s.Id != id);
            }
            catch (Exception ex)
            {

            }
            return response;
        }
        public bool EmailIsExistEdit(string email, int id)
        {
            bool response = false;
            try
            {
                // Excludes the edited user's own id in the same way, for Email.
                response = Context.User.Any(s => s.IsDeleted != 1 && s.Email.Trim().ToLower() == email.Trim().ToLower() && s.Id != id);
            }
            catch (Exception ex)
            {

            }
            return response;
        }

        public string Delete(int id)
        {
            string response = null;
            try
            {
                // The lookup does not filter on IsDeleted; only the flag changes and the row is
                // kept, so GetUsers, GetById and the existence checks stop seeing it.
                var user = Context.User.Where(s => s.Id == id).FirstOrDefault();
                if (user != null)
                {
                    user.IsDeleted = 1;
                    Context.User.Update(user);
                    if (Context.SaveChanges() > 0)
                    {
                        response = "Delete user successfuly.";
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return response;
        }
        /// <summary>
        /// Works like Edit but leaves RoleId and Email untouched, so a user cannot change their
        /// role or email through this method.
        /// </summary>
        public bool EditProfile(UserProfileEditViewModel userEditViewModel)
        {
            bool response = false;
            try
            {

                var user = Context.User.Where(s => s.IsDeleted != 1 && s.Id == userEditViewModel.Id).FirstOrDefault();
                if (user != null)
                {
                    user.Id = userEditViewModel.Id;
                    user.MobileNumber = userEditViewModel.MobileNumber;
                    user.DisplayName = userEditViewModel.DisplayName;
                    user.UserName = userEditViewModel.UserName;
                    if (!string.IsNullOrWhiteSpace(userEditViewModel.Password))
                    {
                        user.Password = new StringHelper().MD5Hash(userEditViewModel.Password);
                    }
                    user.ProfileImagePath = userEditViewModel.ProfileImagePath;
                    Context.User.Update(user);
                    response = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {

            }
            return response;
        }
    }
}
