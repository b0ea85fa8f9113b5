/*
 * Carries a language id, page name, start index, page size and sort text, with no defaults or
 * range checks.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class PageSearchJtableParamters
    {
        public int LangId { get; set; }
        public string Pagename { get; set; }
        public int jtStartIndex { get; set; }
        public int jtPageSize { get; set; }
        public string jtSorting { get; set; }
    }
}
