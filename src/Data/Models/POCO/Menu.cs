using System;
using System.Collections.Generic;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A site menu of one language, shown at a named location of the layout.
    /// </summary>
    public class Menu
    {
        public Menu()
        {
            MenuItems = new List<MenuItem>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Location { get; set; }
        public int LanguageId { get; set; }
        public Language Language { get; set; }
        public User Creator { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public ICollection<MenuItem> MenuItems { get; set; }
    }
}
