namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// One stored row of rights; Id is the row's id.
    /// </summary>
    public class Permessions
    {
        public int Id { get; set; }
        public bool CanShow { get; set; }
        public bool CanAdd { get; set; }
        public bool CanEdit { get; set; }
        public bool CanDelete { get; set; }
        public string ExteraPermession { get; set; }
    }
}
