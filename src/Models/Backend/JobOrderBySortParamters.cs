/*
 * Carries a single sort-type string as a plain property bag.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class JobOrderBySortParamters
    {
        public string SortType { get; set; }
    }
}
