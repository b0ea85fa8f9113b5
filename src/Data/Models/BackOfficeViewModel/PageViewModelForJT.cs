using System;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// One row of the page grid, carrying the filtered total.
    /// </summary>
    public class PageViewModelForJT
    {
        public int Id { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsMultilingual { get; set; }
        public string Title { get; set; }
        public string UserName { get; set; }
        public int TotalPagesCount { get; set; }
    }
}
