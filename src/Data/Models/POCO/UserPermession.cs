namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A user's rights on one page, each stored as 1 for granted and 0 for not.
    /// </summary>
    public class UserPermession
    {
        public int Id { get; set; }
        public int PageId { get; set; }
        public User User { get; set; }
        public byte CanAdd { get; set; }
        public byte CanView { get; set; }
        public byte CanEdit { get; set; }
        public byte CanDelete { get; set; }
        public string ExtrePermession { get; set; }
        public int IsDeleted { get; set; }
    }
}
