/*
 * One stored value: the content of a single section type field inside a data carrier, with audit
 * user ids and timestamps; deleting its SectionDataCarrier deletes it too, through the cascade set
 * in the context.
 */
using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// The content of one section type field within a data carrier.
    /// </summary>
    public class Item
    {
        public int Id { get; set; }
        public string Content { get; set; }
        public Guid UUID { get; set; }
        public int? CreatorId { get; set; }
        public User Creator { get; set; }
        public int? UpdaterId { get; set; }
        public User Updater { get; set; }
        /// <summary>
        /// Defaults to the local time the object is constructed, so a new item needs no value set.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public SectionDataCarrier SectionDataCarrier { get; set; }
        public SectionTypeItem SectionTypeItem { get; set; }
    }
}
