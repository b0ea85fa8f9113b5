namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A submitted item's id and content.
    /// </summary>
    public class ItemViewModel
    {
        public string ItemId { get; set; }
        public string Content { get; set; }
    }
}
