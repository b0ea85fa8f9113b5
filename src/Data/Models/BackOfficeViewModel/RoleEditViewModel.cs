using ClientCMS.Data.Models.POCO;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A role as the role editor shows and submits it.
    /// </summary>
    public class RoleEditViewModel
    {
        public RoleEditViewModel(Role role)
        {
            Id = role.Id;
            Name = role.Name;
        }

        public int Id { get; set; }
        public string Name { get; set; }
    }
}
