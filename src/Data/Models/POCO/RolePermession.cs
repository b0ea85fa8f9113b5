namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A role's rights on one page, each stored as 1 for granted and 0 for not.
    /// </summary>
    public class RolePermession
    {
        public int Id { get; set; }
        public int PageId { get; set; }
        public int RoleId { get; set; }
        public byte CanAdd { get; set; }
        public byte CanView { get; set; }
        public byte CanEdit { get; set; }
        public byte CanDelete { get; set; }
        public int IsDeleted { get; set; }
    }
}
