/*
 * Builds two dashboard summaries by running separate count queries against the shared context and
 * filling a freshly created model. The model is created before the queries run, so if one throws,
 * the swallowed exception leaves a partly filled model with the remaining counts at their
 * defaults, not null.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using ClientCMS.Business.Backend.Base;
using ClientCMS.Data;
using ClientCMS.Business.Models.Backend;
using ClientCMS.Data.Models.POCO;

namespace ClientCMS.Business.Backend.Home
{
    public class HomeControllerBusiness : BaseBusiness
    {
        public HomeControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        public AdminDashBoardModel GetDashBoardStatics()
        {
            AdminDashBoardModel model = null;

            try
            {
                model = new AdminDashBoardModel();
                model.PagesCount = Context.Pages.Count();
                // A page counts as active only when PublishedAt is set, not in the future, and
                // DeletedAt is null. A page scheduled for tomorrow falls into neither this count
                // nor DeActivePagesCount. PagesCount also includes deleted pages, so the three
                // status counts need not add up to it.
                model.ActivePagesCount = Context.Pages.Where(s => s.PublishedAt != null && s.PublishedAt <= DateTime.Now && s.DeletedAt == null).Count();
                model.DeActivePagesCount = Context.Pages.Where(s => s.PublishedAt == null && s.DeletedAt == null).Count();
                model.DeletedPagesCount = Context.Pages.Where(s => s.DeletedAt != null).Count();
                // Users carry an integer IsDeleted flag where 1 means deleted. Users whose RoleId
                // is neither 1 nor 2 appear only in UsersCount.
                model.UsersCount = Context.User.Where(s => s.IsDeleted != 1).Count();
                model.AdminUsersCount = Context.User.Where(s => s.IsDeleted != 1 &&s.RoleId==1).Count();
                model.EditorUsersCount = Context.User.Where(s => s.IsDeleted != 1 && s.RoleId == 2).Count();
            }
            catch (Exception)
            {
            }
            return model;
        }

        public HRDashBoardModel HRDashBoard()
        {
            HRDashBoardModel model = null;

            try
            {
                model = new HRDashBoardModel();
                // Jobs flagged IsDeleted are left out of both counts.
                model.VaildJobs= Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == false).Count();
                model.ExpiredJob = Context.Job.Where(s => s.IsDeleted == false && s.IsExpired == true).Count();
            }
            catch (Exception)
            {
            }
            return model;
        }
    }
}
