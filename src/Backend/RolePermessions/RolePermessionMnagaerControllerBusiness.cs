/*
 * Builds and stores per-page access flags for a role, and answers whether a role may add, view,
 * edit or delete on a given page. GetRolePermessions fills a RolePermessionModel with one entry
 * per non-deleted page. In edit mode these are the pages that already have rows for the role, each
 * carrying those rows' Ids; otherwise they are the pages with no rows for the role, each holding
 * one blank permission entry. Add takes such a model and inserts new RolePermession rows, while
 * Edit takes one and overwrites the flags of rows found by those Ids. The model holds flags as
 * bools, they are stored as bytes 1 or 0, and CheckRolePermession reads them back by matching the
 * byte 1.
 */
using ClientCMS.Business.Backend.Base;
using ClientCMS.Common.Helpers;
using ClientCMS.Common.Helpers.Enums;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientCMS.Business.Backend.RolePermessions
{
    public class RolePermessionMnagaerControllerBusiness : BaseBusiness
    {
        /// <summary>
        /// Init
        /// </summary>
        /// <param name="context"></param>
        public RolePermessionMnagaerControllerBusiness(EFGCMSContext context) : base(context)
        {
        }
    
        /// <summary>
        /// Get RolePermessions
        /// </summary>
        public RolePermessionModel GetRolePermessions(int id, bool isEditMode)
        {
            // The model is created before the try, so the caller gets a model object even when a
            // query throws.
            RolePermessionModel rolePermessionModel = new RolePermessionModel();
            List<RolePermessionViewModel> rolePermessions = new List<RolePermessionViewModel>();
            try
            {
                rolePermessionModel.RoleId = id;
                List<Page> pages = new List<Page>();
                if (isEditMode)
                {
                    // In edit mode, only non-deleted pages that already have at least one
                    // RolePermession row for this role are loaded. Include loads all of a page's
                    // rows for every role, so they are filtered by role below.
                    pages = Context.Pages.Where(s => s.DeletedAt == null && s.RolePermession.Any(p=>p.PageId == s.Id && p.RoleId == id)).Include(a => a.RolePermession).ToList();
                }
                else
                {
                    // In create mode, the query loads non-deleted pages with no row for this role
                    // yet, so the permission list built below is empty for each of them.
                    pages = Context.Pages.Where(s => s.DeletedAt == null && !s.RolePermession.Any(p=> p.PageId == s.Id && p.RoleId == id)).Include(a => a.RolePermession).ToList();
                }


                if (pages != null && pages.Any())
                {
                    // The permission list is built from the role's RolePermession rows included
                    // above, each with its row Id so that Edit finds it.
                    rolePermessions = pages.Select(s => new RolePermessionViewModel()
                    {
                        pageId = s.Id,
                        PageTitle = s.Title,
                        PermessionList =
                            s.RolePermession.Where(b => b.RoleId == id)
                                .Select(a => new Permessions()
                                {
                                    Id = a.Id,
                                    CanAdd = a.CanAdd == 1,
                                    CanShow = a.CanView == 1,
                                    CanEdit = a.CanEdit == 1,
                                    CanDelete = a.CanDelete == 1
                                }).ToList()
                    }).ToList();
                    foreach (RolePermessionViewModel item in rolePermessions)
                    {

                        // A page with no rows for the role (every page in create mode) gets a
                        // single new Permessions with its default values, giving one set of flags
                        // per page to fill in.
                        if (!item.PermessionList.Any())
                        {
                            item.PermessionList.Add(new Permessions());
                        }
                    }
                }

                rolePermessionModel.RolePermessionViewModel = rolePermessions;
            }
            catch (Exception ex)
            {
            }

            return rolePermessionModel;
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="rolePermessionModel"></param>
        /// <returns></returns>
        public bool Add(RolePermessionModel rolePermessionModel)
        {
            bool result = false;
            try
            {
                List<RolePermession> rolePermessions = new List<RolePermession>();
                // Pages where no entry has any flag set are dropped, and the filtered list is
                // written back into the caller's model. A page is kept if any one of its entries
                // has a flag, and then all of its entries are inserted.
                rolePermessionModel.RolePermessionViewModel = rolePermessionModel.RolePermessionViewModel.Where(s => s.PermessionList.Any(a => a.CanAdd || a.CanDelete || a.CanEdit || a.CanShow)).ToList();
                foreach (var item in rolePermessionModel.RolePermessionViewModel)
                {
                    foreach (var permession in item.PermessionList)
                    {
                        // For example, CanShow true with the other flags false gives CanView 1,
                        // CanAdd 0, CanEdit 0 and CanDelete 0 for this page and role.
                        RolePermession rolePermession = new RolePermession()
                        {
                            PageId = item.pageId,
                            CanAdd = permession.CanAdd ? (byte)1 : (byte)0,
                            CanView = permession.CanShow ? (byte)1 : (byte)0,
                            CanEdit = permession.CanEdit ? (byte)1 : (byte)0,
                            CanDelete = permession.CanDelete ? (byte)1 : (byte)0,
                            RoleId = rolePermessionModel.RoleId
                        };
                        rolePermessions.Add(rolePermession);
                    }
                }
                // If every page was filtered out, nothing is saved and result stays false;
                // otherwise all rows are inserted with one SaveChanges.
                if (rolePermessions != null && rolePermessions.Any())
                {
                    Context.RolePermession.AddRange(rolePermessions);
                    result = Context.SaveChanges() > 0;
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        /// <summary>
        /// Edit
        /// </summary>
        /// <param name="rolePermessionModel"></param>
        /// <returns></returns>
        public bool Edit(RolePermessionModel rolePermessionModel)
        {
            bool result = false;
            try
            {
                foreach (var item in rolePermessionModel.RolePermessionViewModel)
                {
                    foreach (var permession in item.PermessionList)
                    {
                        // An entry whose Id matches no row is skipped, so Edit never inserts rows.
                        RolePermession rolePermession = Context.RolePermession.Where(s => s.Id == permession.Id).FirstOrDefault();
                        if (rolePermession != null)
                        {
                            // RoleId is kept from the stored row; only PageId and the four flags
                            // are taken from the model.
                            rolePermession.PageId = item.pageId;
                            rolePermession.CanAdd = permession.CanAdd ? (byte)1 : (byte)0;
                            rolePermession.CanView = permession.CanShow ? (byte)1 : (byte)0;
                            rolePermession.CanEdit = permession.CanEdit ? (byte)1 : (byte)0;
                            rolePermession.CanDelete = permession.CanDelete ? (byte)1 : (byte)0;
                            Context.RolePermession.Update(rolePermession);
                            // SaveChanges runs once per row found, so result reflects only the
                            // last row saved, and it stays false if no entry matched a row.
                            result = Context.SaveChanges() > 0;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
            }

            return result;
        }
             

        /// <summary>
        /// Check Role Permession
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="permessionsEnum"></param>
        /// <param name="roleId"></param>
        /// <returns></returns>
        public bool CheckRolePermession(int pageId,PermessionsEnum permessionsEnum, int roleId)
        {
            bool hasPermession = false;

            try
            {
                // Each branch checks whether any row exists for this page and role with IsDeleted
                // not equal to 1 and the requested flag at 1. An enum value not handled here, or a
                // query exception, gives false.
                if (permessionsEnum == PermessionsEnum.Delete)
                {
                    hasPermession = Context.RolePermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanDelete == 1 && s.RoleId==roleId).Any();
                }
                else if (permessionsEnum == PermessionsEnum.Show)
                {
                    hasPermession = Context.RolePermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanView == 1 && s.RoleId == roleId).Any();
                }
                else if (permessionsEnum == PermessionsEnum.Add)
                {
                    hasPermession = Context.RolePermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanAdd == 1 && s.RoleId == roleId).Any();
                }
                else if (permessionsEnum == PermessionsEnum.Edit)
                {
                    hasPermession = Context.RolePermession.Where(s => s.PageId == pageId && s.IsDeleted != 1 && s.CanEdit == 1 && s.RoleId == roleId).Any();
                }
            }
            catch (Exception ex)
            {
            }

            return hasPermession;
        }

    }
}
