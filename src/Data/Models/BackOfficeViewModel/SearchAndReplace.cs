namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// Text to replace in item contents, over every page when PageId is 0.
    /// </summary>
    public class SearchAndReplace
    {
        public string SearchTerm { get; set; }
        public string Replace { get; set; }
        public int PageId { get; set; }
        public int? UpdaterId { get; set; }
    }
}
