namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A new role's name.
    /// </summary>
    public class RoleViewModel
    {
        public string Name { get; set; }
    }
}
