/*
 * A menu item shaped for the menu editor, holding the English and Arabic display names and page
 * links side by side, with its children nested as a list of the same type so one root can carry a
 * whole branch.
 */
using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A menu item as the menu editor shows it.
    /// </summary>
    public class MenuItemObjViewModel
    {
        public MenuItemObjViewModel()
        {
            // SubChildList starts empty so children can be appended without a null check.
            SubChildList = new List<MenuItemObjViewModel>();
        }

        public int MId { get; set; }
        public string DisplayNameI { get; set; }
        public string DisplayName_ar { get; set; }
        public bool IsRootI { get; set; }
        public int ItemOrder { get; set; }
        public int? PageIdI { get; set; }
        public int? PageId_ar { get; set; }
        public string PageTitleI { get; set; }
        public string ArPageTitileI { get; set; }
        public int? ParentItemId { get; set; }
        public bool IsHasChild { get; set; }
        public List<MenuItemObjViewModel> SubChildList { get; set; }
    }
}
