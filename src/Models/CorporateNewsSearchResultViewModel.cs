/*
 * Holds one page of section data carriers with the total item count, page count and current page
 * number, none of them computed here.
 */
using ClientCMS.Data.Models.POCO;
using System.Collections.Generic;

namespace ClientCMS.Business.Models
{
    public class CorporateNewsSearchResultViewModel
    {
        public int TotalItemsCount { get; set; }
        public int PagesCount { get; set; }

        public int CurrentPageNumber { get; set; }
        public IEnumerable<SectionDataCarrier> SectionDataCarrier { get; set; }
    }
}
