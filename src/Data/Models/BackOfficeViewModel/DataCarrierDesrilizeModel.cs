using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// One data carrier's form fields as key and value pairs; keys such as itemId and Content
    /// repeat.
    /// </summary>
    public class DataCarrierDesrilizeModel
    {
        public List<KeyValuePair<string, string>> Items { get; set; }
    }
}
