using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A role's rights, page by page.
    /// </summary>
    public class RolePermessionModel
    {
        public int RoleId { get; set; }
        public List<RolePermessionViewModel> RolePermessionViewModel { get; set; }
    }
}
