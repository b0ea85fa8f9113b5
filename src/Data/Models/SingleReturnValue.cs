using ClientCMS.Data.Models.POCO;

namespace ClientCMS.Data.Models
{
    /// <summary>
    /// A page of the public site with one of its entries.
    /// </summary>
    public class SingleReturnValue
    {
        public Page Page { get; set; }
        public SectionDataCarrier Item { get; set; }
    }
}
