using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A back office user; Password holds the MD5 hash, and IsDeleted is 1 for a deleted user.
    /// </summary>
    public class User
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string DisplayName { get; set; }
        public string MobileNumber { get; set; }
        public string ProfileImagePath { get; set; }
        public int RoleId { get; set; }
        public int IsDeleted { get; set; }
        public DateTime Creationdate { get; set; }
    }
}
