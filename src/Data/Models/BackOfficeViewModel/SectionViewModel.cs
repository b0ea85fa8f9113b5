/*
 * A section's values as its editor submits them; the Section constructor that takes this model
 * copies only Title, TabTitle, UseAsHeader and UUID.
 */
using System;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A section as the section editor submits it.
    /// </summary>
    public class SectionViewModel
    {
        public int Id { get; set; }
        public int PageId { get; set; }
        public int SectionTypeId { get; set; }
        public string Title { get; set; }
        public string TabTitle { get; set; }
        public string Content { get; set; }
        public string CssClass { get; set; }
        public bool UseAsHeader { get; set; }
        public bool IsWhiteBG { get; set; }
        public bool Published { get; set; }
        /// <summary>
        /// Guid.Empty, the default when none is sent, makes that constructor give the section a new
        /// UUID.
        /// </summary>
        public Guid UUID { get; set; }
        public int? CreatorId { get; set; }
        public int? UpdaterId { get; set; }
    }
}
