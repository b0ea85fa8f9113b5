using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// The rights on one page.
    /// </summary>
    public class RolePermessionViewModel
    {
        public int pageId { get; set; }
        public string PageTitle { get; set; }
        public List<Permessions> PermessionList { get; set; }
    }
}
