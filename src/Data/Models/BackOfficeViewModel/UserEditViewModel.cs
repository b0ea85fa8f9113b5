namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A user's edit; a blank Password keeps the stored one.
    /// </summary>
    public class UserEditViewModel
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DisplayName { get; set; }
        public string MobileNumber { get; set; }
        public string ProfileImagePath { get; set; }
        public int RoleId { get; set; }
    }
}
