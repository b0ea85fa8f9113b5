/*
 * Tests the role and user permission business classes: listing pages with and without rights,
 * storing and editing rights rows from view models, and checking one right on a page. Granting
 * builds a one-entry permission list with a single flag set, and each theory runs once per
 * PermessionsEnum value to show that only the stored right is granted. View models carry booleans
 * while stored rows use 0 and 1, and an IsDeleted of 1 makes a row count as absent.
 */
using ClientCMS.Business.Backend.RolePermessions;
using ClientCMS.Business.Backend.UserPermessions;
using ClientCMS.Common.Helpers.Enums;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class PermessionsTests : DatabaseTest
    {
        private RolePermessionMnagaerControllerBusiness RolePermessions()
        {
            return new RolePermessionMnagaerControllerBusiness(NewContext());
        }

        private UserPermessionManagmentControllerBusiness UserPermessions()
        {
            return new UserPermessionManagmentControllerBusiness(NewContext());
        }

        /// <summary>
        /// Only the flag matching kind is true; id names the stored row when editing and stays 0
        /// when adding. For example Granting(PermessionsEnum.Edit, 7) gives one entry with just
        /// CanEdit set and Id 7.
        /// </summary>
        private static List<Permessions> Granting(PermessionsEnum kind, int id = 0)
        {
            return new List<Permessions> { new Permessions { Id = id, CanShow = kind == PermessionsEnum.Show, CanAdd = kind == PermessionsEnum.Add, CanEdit = kind == PermessionsEnum.Edit, CanDelete = kind == PermessionsEnum.Delete } };
        }

        [Fact]
        public void GetRolePermessionsGivesUngrantedPagesEmptyAndGrantedPagesWithTheRolesRows()
        {
            var granted = SavePage("granted");
            var other = SavePage("other", language: granted.Language);
            // Role 3 has a row for "granted"; the row for "other" belongs to role 4, so for role 3
            // "other" is ungranted.
            var row = Save(new RolePermession { PageId = granted.Id, RoleId = 3, CanEdit = 1 });
            Save(new RolePermession { PageId = other.Id, RoleId = 4, CanEdit = 1 });

            // With edit false the model lists pages the role has no row for, each with an empty
            // entry; with edit true it lists the role's rows with their ids and flags.
            var add = Assert.Single(RolePermessions().GetRolePermessions(3, false).RolePermessionViewModel);
            Assert.Equal(other.Id, add.pageId);
            Assert.False(Assert.Single(add.PermessionList).CanEdit);
            var edit = Assert.Single(RolePermessions().GetRolePermessions(3, true).RolePermessionViewModel);
            var rights = Assert.Single(edit.PermessionList);
            Assert.Equal((granted.Id, row.Id, true, false), (edit.pageId, rights.Id, rights.CanEdit, rights.CanShow));
        }

        [Fact]
        public void AddRoleRightsStoresThePagesThatGrantSomething()
        {
            var page = SavePage("about");
            var model = new RolePermessionModel
            {
                RoleId = 3,
                RolePermessionViewModel = new List<RolePermessionViewModel>
                {
                    new RolePermessionViewModel { pageId = page.Id, PermessionList = Granting(PermessionsEnum.Add) },
                    new RolePermessionViewModel { pageId = page.Id, PermessionList = new List<Permessions> { new Permessions() } }
                }
            };

            // The second entry grants nothing, so only the first must be stored; Single would fail
            // if both were. CanAdd true becomes 1 and the unset CanView 0.
            Assert.True(RolePermessions().Add(model));

            var row = NewContext().RolePermession.Single();
            Assert.Equal((page.Id, 3, 1, 0), (row.PageId, row.RoleId, row.CanAdd, row.CanView));
        }

        [Fact]
        public void EditRoleRightsChangesTheRowsById()
        {
            var page = SavePage("about");
            Save(new RolePermession { PageId = page.Id, RoleId = 3, CanAdd = 1 });
            // The model comes from GetRolePermessions, so its entry carries the stored row id that
            // Edit uses to find the row.
            var model = RolePermessions().GetRolePermessions(3, true);
            var rights = model.RolePermessionViewModel[0].PermessionList[0];
            rights.CanAdd = false;
            rights.CanDelete = true;

            Assert.True(RolePermessions().Edit(model));

            var stored = NewContext().RolePermession.Single();
            // CanAdd turned off becomes 0 and CanDelete turned on becomes 1.
            Assert.Equal((0, 1), (stored.CanAdd, stored.CanDelete));
        }

        [Theory]
        [InlineData(PermessionsEnum.Show)]
        [InlineData(PermessionsEnum.Add)]
        [InlineData(PermessionsEnum.Edit)]
        [InlineData(PermessionsEnum.Delete)]
        public void CheckRolePermessionGrantsOnlyTheStoredRightOfALiveRow(PermessionsEnum kind)
        {
            var page = SavePage("about");
            RolePermessions().Add(new RolePermessionModel { RoleId = 3, RolePermessionViewModel = new List<RolePermessionViewModel> { new RolePermessionViewModel { pageId = page.Id, PermessionList = Granting(kind) } } });

            // Every kind is checked: only the granted one gives true.
            foreach (var other in Enum.GetValues<PermessionsEnum>())
            {
                Assert.Equal(other == kind, RolePermessions().CheckRolePermession(page.Id, other, 3));
            }
            // Another role has no rights on the page.
            Assert.False(RolePermessions().CheckRolePermession(page.Id, kind, 4));
            var row = NewContext().RolePermession.Single();
            // Marking the row deleted withdraws the right it held.
            row.IsDeleted = 1;
            Save(row);
            Assert.False(RolePermessions().CheckRolePermession(page.Id, kind, 3));
        }

        [Fact]
        public void AddUserRightsStoresThePagesThatGrantSomething()
        {
            var page = SavePage("about");
            var user = Save(new User { UserName = "editor" });
            var model = new UserPermessionModel
            {
                UserId = user.Id,
                UserPermessionViewModel = new List<UserPermessionViewModel>
                {
                    new UserPermessionViewModel { pageId = page.Id, PermessionList = Granting(PermessionsEnum.Show) },
                    new UserPermessionViewModel { pageId = page.Id, PermessionList = new List<Permessions> { new Permessions() } }
                }
            };
            // ExteraPermession on the view model is stored as ExtrePermession on the row.
            model.UserPermessionViewModel[0].PermessionList[0].ExteraPermession = "publish";

            Assert.True(UserPermessions().Add(model));

            var row = NewContext().UserPermession.Include(p => p.User).Single();
            Assert.Equal((page.Id, user.Id, 1, "publish"), (row.PageId, row.User.Id, row.CanView, row.ExtrePermession));
        }

        [Fact]
        public void EditUserRightsChangesTheRowsById()
        {
            var page = SavePage("about");
            // This row has no user; Edit finds it through the row id given to Granting, and
            // CanShow false sets CanView back to 0.
            var row = Save(new UserPermession { PageId = page.Id, CanView = 1 });
            var model = new UserPermessionModel { UserPermessionViewModel = new List<UserPermessionViewModel> { new UserPermessionViewModel { pageId = page.Id, PermessionList = Granting(PermessionsEnum.Edit, row.Id) } } };

            Assert.True(UserPermessions().Edit(model));

            var stored = NewContext().UserPermession.Single();
            Assert.Equal((0, 1), (stored.CanView, stored.CanEdit));
        }

        [Fact]
        public void CheckPageExistsForCurrentUserCountsAnyLiveRow()
        {
            var page = SavePage("about");
            var user = Save(new User { UserName = "editor" });
            var other = Save(new User { UserName = "other" });
            Save(new UserPermession { PageId = page.Id, User = user });
            // The other user's only row is deleted, so that user has no live row for the page.
            Save(new UserPermession { PageId = page.Id, User = other, IsDeleted = 1 });

            Assert.True(UserPermessions().CheckPageExistsForCurrentUser(page.Id, user.Id));
            Assert.False(UserPermessions().CheckPageExistsForCurrentUser(page.Id, other.Id));
        }

        [Theory]
        [InlineData(PermessionsEnum.Show)]
        [InlineData(PermessionsEnum.Add)]
        [InlineData(PermessionsEnum.Edit)]
        [InlineData(PermessionsEnum.Delete)]
        public void CheckUserPermessionGrantsOnlyTheStoredRightOfALiveRow(PermessionsEnum kind)
        {
            var page = SavePage("about");
            var user = Save(new User { UserName = "editor" });
            UserPermessions().Add(new UserPermessionModel { UserId = user.Id, UserPermessionViewModel = new List<UserPermessionViewModel> { new UserPermessionViewModel { pageId = page.Id, PermessionList = Granting(kind) } } });

            foreach (var other in Enum.GetValues<PermessionsEnum>())
            {
                // Each kind is checked for the user: only the one granted through Add is true.
                Assert.Equal(other == kind, UserPermessions().CheckUserPermession(page.Id, other, user.Id));
            }
            var row = NewContext().UserPermession.Single();
            row.IsDeleted = 1;
            // Once the row is marked deleted, even the granted right is refused.
            Save(row);
            Assert.False(UserPermessions().CheckUserPermession(page.Id, kind, user.Id));
        }
    }
}
