using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A parent menu item and the items under it.
    /// </summary>
    public class MenuPageListGroupBy
    {
        public MenuItemObjViewModel Key { get; set; }
        public List<MenuItemObjViewModel> MenuItemList { get; set; }
    }
}
