using System;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A section type as its editor submits it.
    /// </summary>
    public class SectionTypeViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Guid UUID { get; set; }
        public bool IsRepeater { get; set; }
        public bool Published { get; set; }
        public int? CreatorId { get; set; }
        public int? UpdaterId { get; set; }
    }
}
