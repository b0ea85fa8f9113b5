using System;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// The kind of value a section type field holds, and the editor that edits it.
    /// </summary>
    public class DataType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsList { get; set; }
        public string Editor { get; set; }
        public string Description { get; set; }
        public int? UpdaterId { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? PublishedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DataTypeGroup DataTypeGroup { get; set; }
    }
}
