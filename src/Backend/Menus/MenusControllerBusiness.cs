/*
 * Wraps the context's Menus set for menu administration: listing, lookup by id, adding, updating,
 * title and location checks, and deletion. A menu whose DeletedAt is set counts as removed, so the
 * list, lookup and existence queries filter it out, and Delete only stamps that field. Each method
 * runs its query or SaveChanges inside try/catch and returns null or false when an exception is
 * thrown. Write methods report success only when at least one row changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using ClientCMS.Business.Backend.Base;

namespace ClientCMS.Business.Backend.Menus
{
    public class MenusControllerBusiness : BaseBusiness
    {
        public MenusControllerBusiness(EFGCMSContext context) : base(context)
        {
        }
        #region     List
        public List<Menu> GetListOfMenu()
        {
            List<Menu> lstMenu = null;
            try
            {
                // Creator and Language are loaded eagerly so callers can show them without further
                // queries, and soft-deleted menus are left out.
                lstMenu = Context.Menus.Include(p => p.Creator).Include(p => p.Language)
                              .Where(s => s.DeletedAt == null)
                              .ToList();
            }
            catch (Exception exc)
            {

            }
            return lstMenu;
        }
        #endregion
        #region      Add
        public bool Add(Menu menu)
        {
            bool status = false;
            try
            {
                Context.Menus.Add(menu);
                // SaveChanges returns the number of rows written, so true means the insert reached
                // the database.
                status = Context.SaveChanges() > 0;
            }
            catch(Exception exc)
            {

            }
            return status;
        }
        #endregion
        #region     Edit      GetById
        public Menu GetById(int id)
        {
            Menu menu = null;
            try
            {
                // Returns null both when no menu has this id and when that menu is soft-deleted.
                menu = Context.Menus.Where(s => s.DeletedAt == null)
                                      .FirstOrDefault(m => m.Id == id);
            }
            catch(Exception exc)
            {

            }
            return menu;
        }

        #endregion
        #region   Update
        public bool Update(Menu menu)
        {
            bool status = false;
            try
            {
                // Update marks the whole entity as modified, so every column is written from the
                // passed object.
                Context.Menus.Update(menu);
                status = Context.SaveChanges() > 0;
            }
            catch (Exception exc)
            {

            }
            return status;
        }
        #endregion
        #region    Check Menu is Exist?
        public bool IsExist(int id)
        {
            bool exist = false;
            try
            {
                exist = Context.Menus.Where(s => s.DeletedAt == null)
                            .Any(s => s.Id == id);
            }
            catch (Exception exc)
            {
            }

            return exist;
        }
        #endregion
        #region Check Menu Title
        public bool MenuTitleIsExist(string title)
        {
            bool exist = false;
            try
            {
                // The match ignores case and surrounding whitespace, so "Main " and "main"
                // collide. Only published, non-deleted menus count, so a draft never blocks a
                // title.
                exist = Context.Menus.Any(s => s.PublishedAt != null && s.DeletedAt == null && s.Title.Trim().ToLower() == title.Trim().ToLower());
            }
            catch (Exception exc)
            {

            }
            return exist;
        }

        public bool MenuTitleIsExist(string title, int id)
        {
            bool exist = false;
            try
            {
                // This is the same check as the one-argument overload, but it skips the row with
                // this id so that a menu being edited does not collide with its own title.
                exist = Context.Menus.Any(s => s.PublishedAt != null && s.DeletedAt == null && s.Title.Trim().ToLower() == title.Trim().ToLower() && s.Id != id);
            }
            catch (Exception exc)
            {

            }
            return exist;
        }
        #endregion
        #region Menu Is Vaild
        public bool MenuIsVaild(int langId, string location)
        {
            bool exist = false;
            try
            {
                // True when a published, non-deleted menu already holds this location for the
                // language, with location compared ignoring case and surrounding spaces.
                exist = Context.Menus.Any(s => s.LanguageId == langId && s.Location.Trim().ToLower() == location.Trim().ToLower()
                                   && s.PublishedAt != null && s.DeletedAt == null);
            }
            catch (Exception exc)
            {
            }
            return exist;
        }
        #endregion
        #region     Delete
        public bool Delete(int id)
        {
            bool status = false;
            try
            {
                // An already deleted menu is not found, so deleting it a second time returns
                // false.
                var menu = Context.Menus.Where(s => s.Id == id && s.DeletedAt == null).FirstOrDefault();
                if (menu != null)
                {
                    // The row is kept, and later reads hide it because this timestamp is set.
                    menu.DeletedAt = DateTime.Now;
                    Context.Menus.Update(menu);
                    status = Context.SaveChanges() > 0;
                }
            }
            catch (Exception exc)
            {

            }
            return status;
        }
        #endregion
    }
}
