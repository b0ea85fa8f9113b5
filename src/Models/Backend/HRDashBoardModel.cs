/*
 * Holds two job counts as plain integers, with no logic.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class HRDashBoardModel
    {
        public int VaildJobs { get; set; }
        public int ExpiredJob { get; set; }
    }
}
