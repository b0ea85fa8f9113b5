namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A section type field as its editor submits it.
    /// </summary>
    public class SectionTypeItemViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Required { get; set; }
        public int DataTypeId { get; set; }
        public int SectionTypeId { get; set; }
        public int? CreatorId { get; set; }
        public int? UpdaterId { get; set; }
    }
}
