using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A kind of media, such as "image".
    /// </summary>
    public class MediaType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
