namespace ClientCMS.Common.Helpers.Enums
{
    /// <summary>
    /// The rights that can be granted on a page.
    /// </summary>
    public enum PermessionsEnum
    {
        Show,
        Add,
        Edit,
        Delete
    }
}
