/*
 * Stores and checks per-page permission rows for back-office users, using the EFGCMSContext passed
 * through to BaseBusiness. Add turns a submitted model into new UserPermession rows. Edit
 * overwrites existing rows matched by id. The two Check methods answer yes/no questions about a
 * user's rows for a page. Boolean flags from the view model become byte columns holding 1 or 0,
 * and the checks count a row only when IsDeleted is not 1. Each method catches its own exceptions
 * and returns the result it had reached by then, which is false by default.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.UserPermessions
{
   public class UserPermessionManagmentControllerBusiness : BaseBusiness
    {      
        public UserPermessionManagmentControllerBusiness(EFGCMSContext context) : base(context)
        {

        }

        /// <summary>
        /// Builds one row per permission entry of each page that grants at least one flag. Each row
        /// is linked to the user found by UserId, and all rows are saved in a single SaveChanges;
        /// the result is true when at least one row was written. Example: a page with two entries,
        /// one all false and one with only CanShow true, passes the filter and yields two rows,
        /// because the filter keeps or drops whole pages, not single entries.
        /// </summary>
        public bool Add(UserPermessionModel userPermessionModel)
        {
            bool retValue = false;
            try
            {
                List<UserPermession> userPermessionList = new List<UserPermession>();
                // Reassigns the model's own list, so the caller's object holds the filtered pages
                // after the call.
                userPermessionModel.UserPermessionViewModel = userPermessionModel.UserPermessionViewModel.Where(s => s.PermessionList.Any(a => a.CanAdd || a.CanDelete || a.CanEdit || a.CanShow)).ToList();
                foreach (var userPermessionViewModel in userPermessionModel.UserPermessionViewModel)
                {
                    foreach (var permession in userPermessionViewModel.PermessionList)
                    {
                        // The user lookup runs once for every entry; if no user has that UserId,
                        // User is left null.
                        var currentUserPermession = new UserPermession
                        {
                            PageId = userPermessionViewModel.pageId,
                            CanAdd = permession.CanAdd ? (byte)1 : (byte)0,
                            CanView = permession.CanShow ? (byte)1 : (byte)0,
                            CanEdit = permession.CanEdit ? (byte)1 : (byte)0,
                            CanDelete = permession.CanDelete ? (byte)1 : (byte)0,
                            ExtrePermession = permession.ExteraPermession,
                            User = Context.User.Where(s => s.Id == userPermessionModel.UserId).FirstOrDefault()
                        };
                        userPermessionList.Add(currentUserPermession);
                    }
                }
                // With nothing left after the filter, no database call is made and the method
                // returns false.
                if (userPermessionList != null && userPermessionList.Any())
                {
                    Context.UserPermession.AddRange(userPermessionList);
                    retValue = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {

            }
            return retValue;
        }
        /// <summary>
        /// Matches each entry to a stored row by its Id, so Edit never creates rows and skips
        /// entries with no match. Page id, the four byte flags and the extra permission are all
        /// overwritten from the model.
        /// </summary>
        public bool Edit(UserPermessionModel userPermessionModel)
        {
            bool retValue = false;
            try
            {               
                foreach(var userPermessionViewModel in userPermessionModel.UserPermessionViewModel)
                {
                    foreach (var permession in userPermessionViewModel.PermessionList)
                    {
                        var currentUserPermession = Context.UserPermession.Where(s => s.Id == permession.Id).FirstOrDefault();
                        if (currentUserPermession!=null) {
                            currentUserPermession.PageId = userPermessionViewModel.pageId;
                            currentUserPermession.CanAdd = permession.CanAdd ? (byte)1 : (byte)0;
                            currentUserPermession.CanView = permession.CanShow ? (byte)1 : (byte)0;
                            currentUserPermession.CanEdit = permession.CanEdit ? (byte)1 : (byte)0;
                            currentUserPermession.CanDelete = permession.CanDelete ? (byte)1 : (byte)0;
                            currentUserPermession.ExtrePermession = permession.ExteraPermession;
                            Context.UserPermession.Update(currentUserPermession);
                            // Saving happens row by row, so retValue holds the outcome of the last
                            // save only, and rows saved before an exception stay saved.
                            retValue = Context.SaveChanges() > 0;
                        }                     
                     }
                }                                
            }
            catch (Exception ex)
            {
               
            }
            return retValue;
        }
        /// <summary>
        /// True when the user has any non-deleted row for the page, whatever its flags are.
        /// </summary>
        public bool CheckPageExistsForCurrentUser(int pageId, int userId)
        {
            bool retValue = false;
            try
            {
                retValue = Context.UserPermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.User.Id == userId).Include(a => a.User).Any();
            }
            catch (Exception ex)
            {
              
            }
            return retValue;
        }
        /// <summary>
        /// The enum picks one column to test on the user's non-deleted rows for the page: Delete
        /// tests CanDelete, Show tests CanView, Add tests CanAdd and Edit tests CanEdit. Any other
        /// enum value leaves the result false. If the user has several rows for one page, a single
        /// row with the flag at 1 is enough.
        /// </summary>
        public bool CheckUserPermession(int pageId, Common.Helpers.Enums.PermessionsEnum permessionsEnum, int userId)
        {
            bool retValue = false;
            try
            {
                 if (permessionsEnum == Common.Helpers.Enums.PermessionsEnum.Delete)
                {
                    retValue = Context.UserPermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanDelete == 1 && s.User.Id == userId).Any();                    
                }
                else if (permessionsEnum == Common.Helpers.Enums.PermessionsEnum.Show)
                {
                    retValue = Context.UserPermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanView == 1 && s.User.Id == userId).Any();
                }
                else if (permessionsEnum == Common.Helpers.Enums.PermessionsEnum.Add)
                {
                    retValue = Context.UserPermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanAdd == 1 && s.User.Id == userId).Any();
                }
                else if(permessionsEnum== Common.Helpers.Enums.PermessionsEnum.Edit)
                {
                    retValue = Context.UserPermession.Where(s=>s.PageId==pageId && s.IsDeleted != 1 && s.CanEdit == 1 && s.User.Id == userId).Any();
                }
            }
            catch (Exception ex)
            {

            }
            return retValue;
        }
    }
}
