/*
 * A page in one language with its sections, translations, menu links and permission rows; the
 * constructor starts every collection empty. Parent and Translations are the two ends of the link
 * from a translation to the page it translates. Update takes only Title and Content from a
 * PageViewModel and returns true in every case, and Recover undoes a soft delete by clearing
 * DeletedAt.
 */
using ClientCMS.Data.Models.BackOfficeViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A site page in one language; Parent links a translation to the page it translates.
    /// </summary>
    public class Page
    {
        public Page()
        {
            Sections = new List<Section>();
            Translations = new List<Page>();
            MenuItems = new List<MenuItem>();
            ArMenuItems = new List<MenuItem>();
            RolePermession = new List<RolePermession>();
            UserPermession = new List<UserPermession>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Url { get; set; }
        public bool IsHome { get; set; }
        public bool IsMultilingual { get; set; }
        public string BannerImages { get; set; }
        public string ThemeFile { get; set; }
        public int LanguageId { get; set; }
        public Language Language { get; set; }
        public Page Parent { get; set; }
        public ICollection<Page> Translations { get; set; }
        public int? CreatorId { get; set; }
        public User Creator { get; set; }
        public int? UpdaterId { get; set; }
        public User Updater { get; set; }
        /// <summary>
        /// Defaults to the local time the object is constructed.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public ICollection<Section> Sections { get; set; }
        /// <summary>
        /// InverseProperty pairs MenuItems with MenuItem.Page and ArMenuItems with
        /// MenuItem.Page_ar; without both, EF Core could not tell which of the two page links each
        /// collection belongs to.
        /// </summary>
        [InverseProperty(nameof(MenuItem.Page))]
        public ICollection<MenuItem> MenuItems { get; set; }
        [InverseProperty(nameof(MenuItem.Page_ar))]
        public ICollection<MenuItem> ArMenuItems { get; set; }
        public ICollection<RolePermession> RolePermession { get; set; }
        public ICollection<UserPermession> UserPermession { get; set; }

        /// <summary>
        /// Copies the title and content, which the caller does not set itself.
        /// </summary>
        public bool Update(PageViewModel model)
        {
            Title = model.Title;
            Content = model.Content;
            return true;
        }

        public void Recover()
        {
            // Only the page itself is restored; its sections keep their own DeletedAt values.
            DeletedAt = null;
        }
    }
}
