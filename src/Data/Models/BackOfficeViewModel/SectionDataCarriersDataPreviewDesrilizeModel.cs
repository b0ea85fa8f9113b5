using System.Collections.Generic;

namespace ClientCMS.Data.Models.BackOfficeViewModel
{
    /// <summary>
    /// The editor's data carriers of one section, sent as JSON for a preview.
    /// </summary>
    public class SectionDataCarriersDataPreviewDesrilizeModel
    {
        public List<DataCarrierDesrilizeModel> DataCarriers { get; set; }
    }
}
