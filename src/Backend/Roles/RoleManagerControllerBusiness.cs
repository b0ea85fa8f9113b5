/*
 * Manages roles in Context.Role, where IsDeleted set to 1 marks a role as soft-deleted. Listing,
 * editing and both name checks skip those rows. Each method runs its query inside a try block and
 * falls back to its default (null, false or an empty string) when the query throws or nothing
 * matches, so callers learn of failure only from the return value. Add and Edit do not check for
 * duplicate names themselves; RoleNameIsExist and RoleNameIsExistForEdit provide that check,
 * comparing names trimmed and lower-cased.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.Roles
{
    public class RoleManagerControllerBusiness : BaseBusiness
    {
        public RoleManagerControllerBusiness(EFGCMSContext context)
            : base(context)
        {
        }

        #region GetRoles
        /// <summary>
        /// Any IsDeleted value other than 1 counts as live. The result is null, not an empty list,
        /// if the query throws.
        /// </summary>
        public List<Role> GetRoles()
        {
            List<Role> roles = null;
            try
            {
                roles = Context.Role.Where(s => s.IsDeleted != 1).ToList();
            }
            catch (Exception e)
            {

            }
            return roles;
        }
        #endregion

        #region Add
        /// <summary>
        /// The new role starts live (IsDeleted 0) with the local time as CreationDate. The result
        /// is true only if SaveChanges reports at least one written row; a thrown exception leaves
        /// it false.
        /// </summary>
        public bool Add(RoleViewModel roleViewModel)
        {
            bool result = false;
            try
            {
                Role role = new Role()
                {
                    Name = roleViewModel.Name,
                    CreationDate = DateTime.Now,
                    IsDeleted = 0
                };
                Context.Role.Add(role);
                result = Context.SaveChanges() > 0;
            }
            catch (Exception e)
            {

            }
            return result;
        }
        #endregion


        #region GetById
        /// <summary>
        /// Unlike GetRoles and Edit, this lookup has no IsDeleted filter, so a soft-deleted role
        /// still produces a view model. An unknown id gives null.
        /// </summary>
        public RoleEditViewModel GetById(int id)
        {
            RoleEditViewModel roleModel = null;
            try
            {
                var model = Context.Role
                                   .Where(m => m.Id == id)
                                   .FirstOrDefault();
                if (model != null)
                {
                    roleModel = new RoleEditViewModel(model);
                }
            }
            catch (Exception e)
            {

            }

            return roleModel;
        }
        #endregion

        #region Edit
        public bool Edit(RoleEditViewModel roleEditViewModel)
        {
            var result = false;
            try
            {
                // Only a live role with this id is found. A missing or soft-deleted id returns
                // false without saving anything.
                var role = Context.Role.Where(s => s.IsDeleted != 1 && s.Id == roleEditViewModel.Id).FirstOrDefault();
                if (role != null)
                {
                    // Name is the only field copied from the view model; CreationDate and
                    // IsDeleted keep their stored values.
                    role.Name = roleEditViewModel.Name;
                    Context.Role.Update(role);
                    result = Context.SaveChanges() > 0;
                }
            }
            catch (Exception e)
            {

            }
            return result;
        }
        #endregion

        #region Role name is exist
        public bool RoleNameIsExist(string name)
        {
            bool result = false;

            try
            {
                // Both sides are trimmed and lower-cased before comparing, so " Admin " matches a
                // stored "admin". Soft-deleted roles are ignored, so their names can be reused.
                result = Context.Role.Any(s => s.IsDeleted != 1 && s.Name.Trim().ToLower() == name.Trim().ToLower());
            }
            catch (Exception e)
            {

            }

            return result;
        }
        #endregion

        #region Role name is exist for edit
        public bool RoleNameIsExistForEdit(string name, int id)
        {
            bool result = false;

            try
            {
                // The Id != id term leaves out the role being edited. Example: if role 5 keeps its
                // own name the result is false, but if it takes role 7's name the result is true.
                result = Context.Role.Any(s => s.IsDeleted != 1 && s.Name.Trim().ToLower() == name.Trim().ToLower() && s.Id != id);
            }
            catch (Exception e)
            {

            }

            return result;
        }
        #endregion

        #region Delete
        /// <summary>
        /// This is a soft delete: IsDeleted is set to 1 and the row stays. The result is a success
        /// message, or an empty string when the id is unknown, nothing was saved, or the query
        /// threw.
        /// </summary>
        public string Delete(int id)
        {
            string result = string.Empty;

            try
            {
                var role = Context.Role.Where(s => s.Id == id).FirstOrDefault();
                if (role != null)
                {
                    role.IsDeleted = 1;
                    Context.Role.Update(role);
                    if (Context.SaveChanges() > 0)
                    {
                        result = "Delete role successfuly.";
                    }
                }
            }
            catch (Exception e)
            {

            }
            return result;
        }
        #endregion
    }
}
