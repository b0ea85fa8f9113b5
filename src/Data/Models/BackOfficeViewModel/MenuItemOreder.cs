namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// One menu item's new order and parent.
    /// </summary>
    public class MenuItemOreder
    {
        public int MenuItemId { get; set; }
        public int menuItemOreder { get; set; }
        public int ParentItemId { get; set; }
    }
}
