using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A user role; IsDeleted is 1 for a deleted role.
    /// </summary>
    public class Role
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IsDeleted { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
