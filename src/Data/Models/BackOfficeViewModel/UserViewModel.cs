namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A new user as the user form submits it.
    /// </summary>
    public class UserViewModel
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string DisplayName { get; set; }
        public string MobileNumber { get; set; }
        public string ProfileImagePath { get; set; }
        public int RoleId { get; set; }
    }
}
