/*
 * The page editor's submission of one page, with language, parent and user given as plain ids
 * rather than entities; Page.Update copies only Title and Content from it.
 */
namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A page as the page editor submits it.
    /// </summary>
    public class PageViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string Url { get; set; }
        public int LanguageId { get; set; }
        public bool IsHome { get; set; }
        public string BannerImage { get; set; }
        public string ThemeFile { get; set; }
        public int? ParentId { get; set; }
        public int? CreatorId { get; set; }
        public int? UpdaterId { get; set; }
        public bool Published { get; set; }
    }
}
