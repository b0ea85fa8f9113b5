using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// The menu editor's new order: root items, then children with their parents.
    /// </summary>
    public class MenuItemOrederViewModel
    {
        public List<MenuItemOreder> ParentItemList { get; set; }
        public List<MenuItemOreder> ChildItemList { get; set; }
        public int? UpdaterId { get; set; }
    }
}
