using ClientCMS.Data.Models.BackOfficeViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// The layout of a section: its fields, and whether the section repeats its data carriers.
    /// </summary>
    public class SectionType
    {
        public SectionType()
        {
            SectionTypeFields = new List<SectionTypeItem>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public Guid UUID { get; set; }
        public bool IsRepeater { get; set; }
        public int? CreatorId { get; set; }
        public int? UpdaterId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        [InverseProperty(nameof(SectionTypeItem.SectionType))]
        public ICollection<SectionTypeItem> SectionTypeFields { get; set; }

        /// <summary>
        /// Copies the edited values; a published type is stamped with the current time, as on Add.
        /// </summary>
        public void Update(SectionTypeViewModel model)
        {
            Name = model.Name;
            UUID = model.UUID;
            IsRepeater = model.IsRepeater;
            if (model.Published)
            {
                PublishedAt = DateTime.Now;
            }
        }
    }
}
