using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// A submitted data carrier with its items, read from the preview's form fields.
    /// </summary>
    public class SectionDataCarrierPreviewViewModel
    {
        public SectionDataCarrierPreviewViewModel()
        {
            Items = new List<ItemViewModel>();
        }

        public string Id { get; set; }
        public string Order { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string SectionId { get; set; }
        public List<ItemViewModel> Items { get; set; }
    }
}
