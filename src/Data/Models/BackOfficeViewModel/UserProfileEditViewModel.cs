namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A user's edit of their own profile; a blank Password keeps the stored one.
    /// </summary>
    public class UserProfileEditViewModel
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DisplayName { get; set; }
        public string MobileNumber { get; set; }
        public string ProfileImagePath { get; set; }
    }
}
