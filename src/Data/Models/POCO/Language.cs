/*
 * A site language that owns its pages and menus; Code is the value the public site's URLs carry,
 * and the example program passes it to the home page lookup.
 */
using System;
using System.Collections.Generic;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A site language; Code is what the public site's URLs carry.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Both collections start empty so pages and menus can be added before the language is
        /// saved.
        /// </summary>
        public Language()
        {
            Pages = new List<Page>();
            Menus = new List<Menu>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int? UpdaterId { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public ICollection<Page> Pages { get; set; }
        public ICollection<Menu> Menus { get; set; }
    }
}
