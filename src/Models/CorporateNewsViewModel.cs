/*
 * Holds an item count with the news items as a prebuilt HTML string.
 */
using ClientCMS.Data.Models.POCO;
using System;

namespace ClientCMS.Business.Models
{
    public class CorporateNewsViewModel
    {
        public Int32 ItemsCount { get; set; }
        public string NewsItemsHTML { get; set; }
    }
}
