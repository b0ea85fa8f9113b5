using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// The values of one repeated form key, in the order they were sent.
    /// </summary>
    public class ItemViewModelGroupBy
    {
        public string Key { get; set; }
        public List<string> ItemViewModelList { get; set; }
    }
}
