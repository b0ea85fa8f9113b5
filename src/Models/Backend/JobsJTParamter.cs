/*
 * Carries a job name filter with a start index, page size and sort text.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class JobsJTParamter
    {
        public string Jobname { get; set; }
        public int jtStartIndex { get; set; }
        public int jtPageSize { get; set; }
        public string jtSorting { get; set; }
    }
}
