/*
 * Carries a page id with two strings, previewModelstring and objectPar, unparsed here.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class PagePreviewParamters
    {
        public int PageId { get; set; }
        public string previewModelstring { get; set; }
        public string objectPar { get; set; }
    }
}
