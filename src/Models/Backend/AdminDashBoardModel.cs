/*
 * Carries page and user counts for an admin dashboard as plain settable integers, with no logic or
 * validation of its own.
 */
namespace ClientCMS.Business.Models.Backend
{
    public class AdminDashBoardModel
    {
        public int PagesCount { get; set; }
        public int ActivePagesCount { get; set; }
        public int DeActivePagesCount { get; set; }
        public int DeletedPagesCount { get; set; }

        public int UsersCount { get; set; }
        public int AdminUsersCount { get; set; }
        public int EditorUsersCount { get; set; }
    }
}
