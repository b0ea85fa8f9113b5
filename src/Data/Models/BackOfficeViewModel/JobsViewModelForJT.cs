using System;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// One row of the jobs grid, carrying the filtered total.
    /// </summary>
    public class JobsViewModelForJT
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public DateTime PostingDate { get; set; }
        public string Location { get; set; }
        public string Corporatelevel { get; set; }
        public string Department { get; set; }
        public bool IsPublished { get; set; }
        public int Order { get; set; }
        public int TotalCount { get; set; }
    }
}
