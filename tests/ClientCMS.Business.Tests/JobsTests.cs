/*
 * Checks the back office dashboard counts in HomeControllerBusiness and the job manager business
 * class over a per-test SQLite database. SaveJob stores a published job with the given title,
 * order and flags, so each test only sets what it varies. Results are read back through fresh
 * contexts after each business call, and the tests expect deleted and expired jobs to be kept out
 * of the live lists.
 */
using ClientCMS.Business.Backend.Home;
using ClientCMS.Business.Backend.Jobs;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using System;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class JobsTests : DatabaseTest
    {
        private JobsMnagerControllerBusiness Jobs()
        {
            return new JobsMnagerControllerBusiness(NewContext());
        }

        /// <summary>
        /// IsPublished is always true here; only expiry, deletion and order change between jobs.
        /// </summary>
        private Job SaveJob(string title, int order = 0, bool isExpired = false, bool isDeleted = false)
        {
            return Save(new Job { Title = title, Order = order, IsExpired = isExpired, IsDeleted = isDeleted, IsPublished = true });
        }

        [Fact]
        public void GetDashBoardStaticsCountsEachKindOfPageAndUser()
        {
            var en = Save(NewLanguage("en"));
            // One page was published a minute ago, one has no PublishedAt and one is deleted;
            // PagesCount is expected to count all three.
            Save(new Page { Title = "Active", LanguageId = en.Id, PublishedAt = DateTime.Now.AddMinutes(-1) });
            Save(new Page { Title = "Off", LanguageId = en.Id });
            Save(new Page { Title = "Deleted", LanguageId = en.Id, DeletedAt = DateTime.Now });
            // Three live users with roles 1, 2 and 3 and one deleted user with role 1; the deleted
            // user is expected to be left out of UsersCount.
            foreach (var (role, deleted) in new[] { (1, 0), (2, 0), (3, 0), (1, 1) })
            {
                Save(new User { RoleId = role, IsDeleted = deleted });
            }

            var model = new HomeControllerBusiness(NewContext()).GetDashBoardStatics();

            Assert.Equal((3, 1, 1, 1), (model.PagesCount, model.ActivePagesCount, model.DeActivePagesCount, model.DeletedPagesCount));
            Assert.Equal((3, 1, 1), (model.UsersCount, model.AdminUsersCount, model.EditorUsersCount));
        }

        [Fact]
        public void HRDashBoardCountsTheValidAndExpiredJobs()
        {
            SaveJob("Valid");
            SaveJob("Expired", isExpired: true);
            // The deleted job counts as neither valid nor expired.
            SaveJob("Deleted", isDeleted: true);

            var model = new HomeControllerBusiness(NewContext()).HRDashBoard();

            Assert.Equal((1, 1), (model.VaildJobs, model.ExpiredJob));
        }

        [Fact]
        public void GetListOfJobGivesTheLiveJobsByOrder()
        {
            // The jobs are saved out of order, so the list has to be sorted by Order ascending;
            // the expired and deleted jobs are left out.
            SaveJob("Second", 2);
            SaveJob("First", 1);
            SaveJob("Expired", isExpired: true);
            SaveJob("Deleted", isDeleted: true);

            Assert.Equal(new[] { "First", "Second" }, Jobs().GetListOfJob().Select(j => j.Title));
        }

        [Fact]
        public void GetListOfExpJobGivesTheExpiredJobs()
        {
            SaveJob("Live");
            SaveJob("Expired", isExpired: true);

            Assert.Equal("Expired", Assert.Single(Jobs().GetListOfExpJob()).Title);
        }

        [Fact]
        public void GetJobsGivesOnePageOfMatchesIgnoringCaseWithTheirTotal()
        {
            for (var i = 0; i < 4; i++)
            {
                SaveJob("Editor " + i, i);
            }
            SaveJob("Driver", 5);

            // The search text is padded and upper case, so it is expected to be trimmed and
            // matched without regard to case. Page 1 of size 2 holds Editor 1 and Editor 2, and
            // every row carries 4, the match count before paging.
            var rows = Jobs().GetJobs(" EDITOR ", 1, 2);

            Assert.Equal(new[] { "Editor 1", "Editor 2" }, rows.Select(r => r.Title));
            Assert.All(rows, r => Assert.Equal(4, r.TotalCount));
        }

        [Fact]
        public void AddOrdersTheJobAfterEveryJob()
        {
            // The only job is deleted and has Order 4; the new job is expected to get 5, so
            // deleted jobs still count when the next order is chosen.
            SaveJob("Deleted", 4, isDeleted: true);

            Assert.True(Jobs().Add(new JobViewModel { Title = "New", IsPublished = true }));

            var job = NewContext().Job.Single(j => j.Title == "New");
            Assert.Equal((5, true, false), (job.Order, job.IsPublished, job.IsDeleted));
        }

        [Fact]
        public void GetByIdGivesALiveJobOrAnEmptyModel()
        {
            Assert.Equal("Live", Jobs().GetById(SaveJob("Live").Id).Title);
            // A deleted job gives an empty model with Id 0 rather than null.
            Assert.Equal(0, Jobs().GetById(SaveJob("Deleted", isDeleted: true).Id).Id);
        }

        [Fact]
        public void UpdatePublishesUnpublishesAndReorders()
        {
            var model = Jobs().GetById(SaveJob("Job").Id);
            model.IsPublished = false;
            model.Order = 7;

            Assert.True(Jobs().Update(model));

            var job = NewContext().Job.Single();
            Assert.Equal((false, 7), (job.IsPublished, job.Order));
        }

        [Fact]
        public void DeleteMarksALiveJobDeleted()
        {
            var id = SaveJob("Job").Id;

            Assert.True(Jobs().Delete(id));
            // A second Delete on the same job returns false, while the row stays with IsDeleted
            // set.
            Assert.False(Jobs().Delete(id));
            Assert.True(NewContext().Job.Single().IsDeleted);
        }

        [Fact]
        public void RecoverJobClearsTheExpiredFlag()
        {
            Assert.True(Jobs().RecoverJob(SaveJob("Job", isExpired: true).Id));
            Assert.False(NewContext().Job.Single().IsExpired);
        }

        /// <summary>
        /// The jobs are labelled A, B and C through JobDesc, and each sort key orders them
        /// differently. For example, ByTitle with titles a, c and b gives A, C, B. A null sort type
        /// is expected to give the same result as posting date descending.
        /// </summary>
        [Theory]
        [InlineData("ByTitle", "ACB")]
        [InlineData("ByLocation", "BAC")]
        [InlineData("ByDepartment", "BCA")]
        [InlineData("ByCorporateLevel", "CAB")]
        [InlineData("ByPostingDate(Ascending)", "ABC")]
        [InlineData("ByPostingDate(Descending)", "CBA")]
        [InlineData(null, "CBA")]
        public void UpdateJobOrderBySortRenumbersTheJobsByTheKey(string sortType, string expected)
        {
            // Save is used here instead of SaveJob, so these jobs are unpublished and are still
            // renumbered.
            Save(new Job { JobDesc = "A", Title = "a", Location = "b", Department = "c", Corporatelevel = "b", PostingDate = DateTime.Now.AddDays(-2) });
            Save(new Job { JobDesc = "B", Title = "c", Location = "a", Department = "a", Corporatelevel = "c", PostingDate = DateTime.Now.AddDays(-1) });
            Save(new Job { JobDesc = "C", Title = "b", Location = "c", Department = "b", Corporatelevel = "a", PostingDate = DateTime.Now });
            SaveJob("Deleted", 9, isDeleted: true);

            Assert.True(Jobs().UpdateJobOrderBySort(sortType));

            Assert.Equal(expected, string.Concat(NewContext().Job.Where(j => !j.IsDeleted).OrderBy(j => j.Order).Select(j => j.JobDesc)));
            // The deleted job keeps its Order of 9, so renumbering only touches live jobs.
            Assert.Equal(9, NewContext().Job.Single(j => j.IsDeleted).Order);
        }
    }
}
