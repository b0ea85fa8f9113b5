using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// An uploaded media file, found by its file name.
    /// </summary>
    public class Medium
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
