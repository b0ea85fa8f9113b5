/*
 * Builds the menu editor's view model and saves menu item changes through the context passed to
 * the base class. GetAllPages reads published pages in two languages and the menu's live items,
 * groups the items by parent, nests grandchild rows under their parent's row, and returns null if
 * anything throws. Add, Delete and Edit each call SaveChanges and return a message, or an empty
 * string when nothing was saved or an exception was swallowed. UpdateMenuItemOrder loads each
 * listed item with GetById, sets its order, updater, root flag and parent, and saves it through
 * Edit, one SaveChanges per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientCMS.Data;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;

namespace ClientCMS.Business.Backend.MenuItems
{
    public class MenuItemsControllerBusiness : Base.BaseBusiness
    {
        public MenuItemsControllerBusiness(EFGCMSContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns null when building the view model fails.
        /// </summary>
        public MenuItemViewModel GetAllPages(int menuId)
        {
            // Starts as null so that the catch block can leave null as the result.
            MenuItemViewModel menuItemViewModel = null;
            try
            {
                menuItemViewModel = new MenuItemViewModel();
                menuItemViewModel.MenuId = menuId;
                // Only pages that are not deleted, are not the home page and have a publish date
                // later than DateTime.MinValue are offered. Each one becomes a dropdown entry
                // whose value is the page id as text.
                menuItemViewModel.ArabicPageList = Context.Pages.Where(s => s.LanguageId == 2 &&
                                                                    s.DeletedAt == null &&
                                                                     s.IsHome == false &&
                                                                     s.PublishedAt != null &&
                                                                     s.PublishedAt > DateTime.MinValue).Select(a => new SelectListItem
                                                                     {
                                                                         Value = a.Id.ToString(),
                                                                         Text = a.Title
                                                                     }).ToList();
                // English pages (LanguageId 1) are filtered like the Arabic list.
                menuItemViewModel.SitePageList = Context.Pages.Where(s => s.LanguageId == 1 &&
                                                                     s.DeletedAt == null &&
                                                                     s.IsHome == false &&
                                                                     s.PublishedAt != null &&
                                                                     s.PublishedAt > DateTime.MinValue).Select(s => new SitePageViewModel
                                                                     {
                                                                         PageId = s.Id,
                                                                         PageTitle = s.Title
                                                                     }).ToList();

                // Groups the menu's live published items by their parent, in memory. Root items
                // share one synthetic key with Id 0, so they form one group whose key has no Page
                // or Page_ar loaded.
                var rootKey = new MenuItem { Id = 0 };
                // AsEnumerable ends the database query, so the grouping by entity runs in memory
                // over the loaded rows. The filters apply only to the grouped items, not to their
                // parents, so a group's key can be a parent that is itself deleted or unpublished.
                var groups = Context.MenuItems.Include(s => s.Page).
                    Include(s => s.ParentItem).Include(s => s.Page_ar).Where(s => s.MenuId == menuId &&
                                                                          s.DeletedAt == null &&
                                                                          s.PublishedAt != null).AsEnumerable().GroupBy(s => s.ParentItem == null ? rootKey : s.ParentItem).ToList();

                // Each group becomes one entry. Its Key describes the parent, and for the root
                // group every field comes from the synthetic item. MenuItemList holds the group's
                // own rows.
                foreach (var item in groups)
                {
                    menuItemViewModel.MenuPageList.Add(
                        new MenuPageListGroupBy
                        {
                            Key = new MenuItemObjViewModel
                            {
                                MId = item.Key.Id,
                                DisplayNameI = item.Key.DisplayName,
                                DisplayName_ar = item.Key.DisplayName_ar,
                                IsRootI = item.Key.IsRoot,
                                ItemOrder = item.Key.ItemOrder,
                                PageIdI = item.Key.PageId,
                                PageId_ar = item.Key.PageId_ar,
                                ArPageTitileI = item.Key.Page_ar?.Title,
                                PageTitleI = item.Key.Page?.Title,
                                ParentItemId = item.Key.ParentItem?.Id
                            },
                            MenuItemList = item.Select(d => new MenuItemObjViewModel
                            {
                                DisplayNameI = d.DisplayName,
                                DisplayName_ar = d.DisplayName_ar,
                                MId = d.Id,
                                IsRootI = d.IsRoot,
                                ItemOrder = d.ItemOrder,
                                PageIdI = d.PageId,
                                PageId_ar = d.PageId_ar,
                                ArPageTitileI = d.Page_ar?.Title,
                                PageTitleI = d.Page?.Title,
                                IsHasChild = d.ChildItems != null && d.ChildItems.Any(),
                                ParentItemId = d.ParentItem?.Id
                            }).ToList()
                        });
                }

                // Moves each third-level group under its parent's row. Example: root A (Id 1),
                // child B (Id 2), grandchild C (Id 3) give groups keyed 0:[A], A:[B] and B:[C].
                // Only key B has ParentItemId above 0, so C is added to the SubChildList of B's
                // row in group A.
                foreach (var item in menuItemViewModel.MenuPageList)
                {
                    // ParentItemId is nullable, and a null compares as not greater than 0. The
                    // root group and groups keyed by a root item are therefore skipped.
                    if (item.Key.ParentItemId > 0)
                    {
                        foreach (var parentGroup in menuItemViewModel.MenuPageList)
                        {
                            if (parentGroup.MenuItemList.Any(er => er.MId == item.Key.MId))
                            {
                                // AddRange adds references to the same row objects, so rows edited
                                // later are seen in both places until RemoveAll drops the source
                                // group.
                                parentGroup.MenuItemList.Where(s => s.MId == item.Key.MId).FirstOrDefault()?.SubChildList.AddRange(item.MenuItemList);
                            }
                        }
                    }
                }

                // Every third-level group is dropped from the top list once its rows were copied
                // into SubChildList.
                menuItemViewModel.MenuPageList.RemoveAll(s => s.Key.ParentItemId > 0);
            }
            catch (Exception ex)
            {
                // Any failure gives null rather than a partly filled model, and the exception is
                // discarded.
                menuItemViewModel = null;
            }
            return menuItemViewModel;
        }

        public string Add(MenuItem menuItem)
        {
            string result = string.Empty;
            try
            {
                Context.MenuItems.Add(menuItem);
                Context.SaveChanges();
                // Callers can only tell success from failure by this message being non-empty.
                result = "Add menu item successfuly!";
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        public string Delete(int id)
        {
            string result = string.Empty;
            try
            {
                // The DeletedAt filter makes deleting a missing or already deleted id a no-op that
                // returns an empty string.
                var item = Context.MenuItems.Where(s => s.Id == id && s.DeletedAt == null).FirstOrDefault();
                if (item != null)
                {
                    // The item is soft-deleted: the row stays with its DeletedAt stamp.
                    item.DeletedAt = DateTime.Now;
                    // The item is already tracked from the query, so Update marks all of its
                    // properties as modified.
                    Context.MenuItems.Update(item);
                    Context.SaveChanges();
                    result = "Delete menu item successfuly!";
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        public string Edit(MenuItem menuItem)
        {
            string result = string.Empty;
            try
            {
                Context.MenuItems.Update(menuItem);
                // If no rows were written, the result stays empty, the same as when an exception
                // occurs.
                if (Context.SaveChanges() > 0)
                {
                    result = "Edit menu item successfuly!";
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Returns null when the id is missing, the item is soft-deleted or the query throws.
        /// Repeated calls with one id in the same context return the same tracked instance.
        /// </summary>
        public MenuItem GetById(int id)
        {
            MenuItem menuItem = null;
            try
            {
                // The Updater include must precede Edit because Update attaches the whole loaded
                // graph, including Page, Page_ar and Updater. ParentItem is loaded so that
                // UpdateMenuItemOrder can clear it.
                menuItem = Context.MenuItems.Include(s => s.Page).Include(a => a.Page_ar).Include(c => c.Updater).Include(p => p.ParentItem)
                    .Where(s => s.Id == id && s.DeletedAt == null).FirstOrDefault();
            }
            catch (Exception ex)
            {

            }
            return menuItem;
        }

        /// <summary>
        /// Parents are handled before children. Because every item is saved on its own, an
        /// exception part way through keeps the earlier saves, and the rest of the list is skipped.
        /// </summary>
        public string UpdateMenuItemOrder(MenuItemOrederViewModel menuItemOrederViewModel)
        {
            string result = string.Empty;
            try
            {
                foreach(var item in menuItemOrederViewModel.ParentItemList)
                {
                    var menuItem = GetById(item.MenuItemId);
                    if (menuItem != null)
                    {
                        menuItem.ItemOrder = item.menuItemOreder;
                        menuItem.UpdaterId = menuItemOrederViewModel.UpdaterId;
                        // Items in ParentItemList are always made roots with no parent, whatever
                        // their previous place was.
                        menuItem.IsRoot = true;
                        menuItem.ParentItem = null;
                        // Each Edit overwrites the result, so the method returns the last item's
                        // message, or an empty string if both lists are empty or no item was
                        // found.
                        result = Edit(menuItem);
                    }
                }
                foreach (var item in menuItemOrederViewModel.ChildItemList)
                {
                    var menuItem = GetById(item.MenuItemId);
                    if (menuItem != null)
                    {
                        menuItem.ItemOrder = item.menuItemOreder;
                        menuItem.UpdaterId = menuItemOrederViewModel.UpdaterId;
                        menuItem.IsRoot = false;
                        // If the parent id is missing or soft-deleted, GetById returns null. The
                        // child is then saved with no parent while IsRoot stays false.
                        menuItem.ParentItem = GetById(item.ParentItemId);
                        result = Edit(menuItem);
                    }
                }

            }
            catch (Exception ex)
            {

            }
            return result;
        }
    }
}
