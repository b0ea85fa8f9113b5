/*
 * Holds one page of jobs with the total item count, page count and current page number.
 */
using ClientCMS.Data.Models.POCO;
using System.Collections.Generic;

namespace ClientCMS.Business.Models
{
    public class JobSearchViewModel
    {
        /// <summary>
        /// Starts Jobs empty rather than null, until a caller replaces it.
        /// </summary>
        public JobSearchViewModel()
        {
            Jobs = new List<Job>();
        }
        public int TotalItemsCount { get; set; }
        public int PagesCount { get; set; }

        public int CurrentPageNumber { get; set; }
        public List<Job> Jobs { get; set; }
    }
}
