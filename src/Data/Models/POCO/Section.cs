using ClientCMS.Data.Models.BackOfficeViewModel;
using System;
using System.Collections.Generic;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A block of a page, laid out by its section type and filled by its data carriers.
    /// </summary>
    public class Section
    {
        public Section()
        {
            SectionDataCarriers = new List<SectionDataCarrier>();
        }

        /// <summary>
        /// Takes the values that Add does not set itself; a section sent without a UUID gets one
        /// of its own, since the preview tells sections apart by UUID.
        /// </summary>
        public Section(SectionViewModel model) : this()
        {
            Title = model.Title;
            TabTitle = model.TabTitle;
            UseAsHeader = model.UseAsHeader;
            UUID = model.UUID == Guid.Empty ? Guid.NewGuid() : model.UUID;
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string TabTitle { get; set; }
        public string Content { get; set; }
        public string CssClass { get; set; }
        public bool UseAsHeader { get; set; }
        public int SectionOrder { get; set; }
        public Guid UUID { get; set; }
        public int? NestBelow { get; set; }
        public int? CreatorId { get; set; }
        public User Creator { get; set; }
        public int? UpdaterId { get; set; }
        public User Updater { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public Page Page { get; set; }
        public SectionType SectionType { get; set; }
        public ICollection<SectionDataCarrier> SectionDataCarriers { get; set; }

        public void Recover()
        {
            DeletedAt = null;
        }
    }
}
