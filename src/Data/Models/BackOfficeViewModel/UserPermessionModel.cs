using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A user's rights, page by page.
    /// </summary>
    public class UserPermessionModel
    {
        public int UserId { get; set; }
        public List<UserPermessionViewModel> UserPermessionViewModel { get; set; }
    }
}
