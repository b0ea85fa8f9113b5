using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A user's rights on one page.
    /// </summary>
    public class UserPermessionViewModel
    {
        public int pageId { get; set; }
        public List<Permessions> PermessionList { get; set; }
    }
}
