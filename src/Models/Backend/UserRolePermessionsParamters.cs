/*
 * Carries an id and an edit-mode flag, with no logic.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class UserRolePermessionsParamters
    {
        public int Id { get; set; }
        public bool IsEditMode { get; set; }
    }
}
