using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A menu's page pick lists and its items grouped under their parents.
    /// </summary>
    public class MenuItemViewModel
    {
        public MenuItemViewModel()
        {
            MenuPageList = new List<MenuPageListGroupBy>();
        }

        public int MenuId { get; set; }
        public List<SelectListItem> ArabicPageList { get; set; }
        public List<SitePageViewModel> SitePageList { get; set; }
        public List<MenuPageListGroupBy> MenuPageList { get; set; }
    }
}
