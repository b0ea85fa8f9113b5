/*
 * A menu entry that can point at two pages, one through PageId and one through PageId_ar, and
 * nests under a parent item of its own type; because Page has two MenuItem collections, the
 * attributes tell EF Core which Page navigation each link pairs with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// An entry of a menu, linking an English and an Arabic page, nested under ParentItem.
    /// </summary>
    public class MenuItem
    {
        public MenuItem()
        {
            ChildItems = new List<MenuItem>();
        }

        public int Id { get; set; }
        public int MenuId { get; set; }
        public string DisplayName { get; set; }
        public string DisplayName_ar { get; set; }
        public bool IsRoot { get; set; }
        public int ItemOrder { get; set; }
        public int? PageId { get; set; }
        public Page Page { get; set; }
        public int? PageId_ar { get; set; }
        /// <summary>
        /// Makes PageId_ar the key behind Page_ar, keeping it apart from the PageId link.
        /// </summary>
        [ForeignKey(nameof(PageId_ar))]
        public Page Page_ar { get; set; }
        /// <summary>
        /// Pairs ParentItem with ChildItems so the nesting is one self-referencing relationship
        /// rather than two.
        /// </summary>
        [InverseProperty(nameof(ChildItems))]
        public MenuItem ParentItem { get; set; }
        public ICollection<MenuItem> ChildItems { get; set; }
        public int? UpdaterId { get; set; }
        public User Updater { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
