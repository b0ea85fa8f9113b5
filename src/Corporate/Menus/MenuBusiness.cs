using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace ClientCMS.Business.Corporate.Menus
{
    public class MenuBusiness
    {
        public EFGCMSContext Context { get; set; }

        public MenuBusiness(EFGCMSContext context)
        {
            this.Context = context;
        }


        /// <summary>
        /// get menu by Location and language code
        /// </summary>
        /// <param name="location"></param>
        /// <param name="language"></param>
        /// <returns>menu object</returns>

        public Menu GetMenu(string location, string language)
        {
            Menu menu = null;
            // Any failure, whether from the database or a null argument, is swallowed and the
            // caller gets null, just as when no menu matches.
            try
            {

                // Only a live menu, published and not deleted, is served. Location is matched
                // ignoring case, while the language code must match exactly. A null location
                // throws and returns null.
                menu = Context.Menus.Where(e => e.Location.ToLower() == location.ToLower()
                                       && e.Language.Code == language && e.PublishedAt != null && e.DeletedAt == null).Include(m => m.Language).FirstOrDefault();
                if (menu != null)
                {
                    // Loads only live root items that have no parent, then live child items with
                    // their pages to three levels below the root. Deeper items come back without
                    // their pages or children.
                    Context.Entry(menu).Collection(m => m.MenuItems).Query()
                    .Where(e => e.IsRoot && e.ParentItem == null && e.DeletedAt == null).Include(i => i.Page)
                    .Include(i => i.ChildItems.Where(c => c.DeletedAt == null)).ThenInclude(i => i.Page)
                    .Include(i => i.ChildItems).ThenInclude(i => i.ChildItems.Where(c => c.DeletedAt == null)).ThenInclude(i => i.Page)
                    .Include(i => i.ChildItems).ThenInclude(i => i.ChildItems)
                    .ThenInclude(i => i.ChildItems.Where(c => c.DeletedAt == null)).ThenInclude(i => i.Page).ToList();

                    // Explicitly loads the language reference in case the Include did not fill it.
                    Context.Entry(menu).Reference(m => m.Language).Load();

                    // Clearing these back-references breaks the Language to Menus to Language
                    // cycle, so JSON serialization does not loop or pull in every page.
                    menu.Language.Menus = null;

                    menu.Language.Pages = null;
                }

            }
            catch (Exception e)
            {

            }
            return menu;
        }

    }
}
