using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A field of a section type, holding values of one data type.
    /// </summary>
    public class SectionTypeItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Required { get; set; }
        public int? CreatorId { get; set; }
        public int? UpdaterId { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DataType DataType { get; set; }
        public SectionType SectionType { get; set; }
    }
}
