using System;
using System.Collections.Generic;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// One entry of a section (one block of a repeater), holding an item per section type field.
    /// </summary>
    public class SectionDataCarrier
    {
        public SectionDataCarrier()
        {
            Items = new List<Item>();
        }

        /// <summary>
        /// Copies every value of the carrier, its key and UUID included, and shares its section and
        /// items.
        /// </summary>
        public SectionDataCarrier(SectionDataCarrier carrier)
        {
            Id = carrier.Id;
            UUID = carrier.UUID;
            Order = carrier.Order;
            Title = carrier.Title;
            Url = carrier.Url;
            CreatorId = carrier.CreatorId;
            UpdaterId = carrier.UpdaterId;
            UpdatedAt = carrier.UpdatedAt;
            PublishedAt = carrier.PublishedAt;
            DeletedAt = carrier.DeletedAt;
            SectionId = carrier.SectionId;
            Section = carrier.Section;
            Items = carrier.Items;
        }

        public int Id { get; set; }
        public int Order { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public Guid UUID { get; set; }
        public int? CreatorId { get; set; }
        public User Creator { get; set; }
        public int? UpdaterId { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public int SectionId { get; set; }
        public Section Section { get; set; }
        public ICollection<Item> Items { get; set; }

        public void Recover()
        {
            DeletedAt = null;
        }
    }
}
