/*
 * Carries an id, a show flag and an updater id.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class ToggleParamters
    {
        public int Id { get; set; }
        public bool Show { get; set; }
        public int UpdaterId { get; set; }
    }
}
