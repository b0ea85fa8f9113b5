using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// The page editor's unsaved page values, sent as JSON for a preview.
    /// </summary>
    public class PreviewModel
    {
        public string PageTitle { get; set; }
        public string PageContent { get; set; }
        public string BannerImage { get; set; }
        public SectionViewModel NewSection { get; set; }
        public List<SectionViewModel> SectionList { get; set; }
    }
}
