namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A page offered for a menu item.
    /// </summary>
    public class SitePageViewModel
    {
        public int PageId { get; set; }
        public string PageTitle { get; set; }
    }
}
