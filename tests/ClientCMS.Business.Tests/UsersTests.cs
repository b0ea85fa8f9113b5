/*
 * Checks account login, user management and role management against a shared database base class.
 * Users are seeded with a fixed hashed password and role 1, and roles are seeded with or without
 * the deleted flag, so each test can tell live records from soft-deleted ones. Every call goes
 * through a business object built on a fresh context, and results are read back through another
 * one. Across these tests, lookups by name or email ignore case and surrounding spaces, skip
 * records flagged deleted, and the edit variants leave out the record's own Id.
 */
using ClientCMS.Business.Backend.Account;
using ClientCMS.Business.Backend.Roles;
using ClientCMS.Business.Backend.UserManager;
using ClientCMS.Common.Helpers;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class UsersTests : DatabaseTest
    {
        /// <summary>
        /// Computed once with the same helper the business code is expected to use, so stored and
        /// expected passwords compare as equal strings.
        /// </summary>
        private static readonly string Hash = new StringHelper().MD5Hash("secret");

        private UserManagerControllerBusiness Users()
        {
            return new UserManagerControllerBusiness(NewContext());
        }

        private RoleManagerControllerBusiness Roles()
        {
            return new RoleManagerControllerBusiness(NewContext());
        }

        private User SaveUser(string name = "Admin", int isDeleted = 0)
        {
            return Save(new User { UserName = name, Email = name + "@site.com", Password = Hash, RoleId = 1, IsDeleted = isDeleted });
        }

        private User Stored(int id)
        {
            return NewContext().User.Single(u => u.Id == id);
        }

        [Fact]
        public void AuthenticateUserFindsTheUserByNameOrEmailWithTheHashedPassword()
        {
            var id = SaveUser().Id;
            var account = new AccountControllerBusiness(NewContext());

            // The name is padded and upper-cased to show matching trims and ignores case; the
            // password argument is compared with the stored value as given.
            Assert.Equal(id, account.AuthenticateUser(" ADMIN ", "5ebe2294ecd0e0f08eab7690d2a6ee69").Id);
            // The email matches regardless of case, and passing the stored hash itself succeeds.
            Assert.Equal(id, account.AuthenticateUser("admin@SITE.com", Hash).Id);
        }

        [Fact]
        public void AuthenticateUserRefusesAWrongPasswordADeletedUserAndAnEmptyName()
        {
            SaveUser();
            SaveUser("Gone", 1);
            var account = new AccountControllerBusiness(NewContext());

            // Passing the plain password fails, because no hashing happens on this path.
            Assert.Null(account.AuthenticateUser("admin", "secret"));
            Assert.Null(account.AuthenticateUser("gone", Hash));
            Assert.Null(account.AuthenticateUser(null, Hash));
        }

        [Fact]
        public void GetUsersLeavesOutDeletedUsers()
        {
            SaveUser();
            SaveUser("Gone", 1);

            Assert.Equal("Admin", Assert.Single(Users().GetUsers()).UserName);
        }

        [Fact]
        public void AddStoresThePasswordHashed()
        {
            Assert.True(Users().Add(new UserViewModel { UserName = "editor", Password = "secret", RoleId = 2 }));

            var user = NewContext().User.Single();
            // Add hashes the plain password, keeps the given role, and starts the user as not
            // deleted.
            Assert.Equal((Hash, 2, 0), (user.Password, user.RoleId, user.IsDeleted));
        }

        [Fact]
        public void EditChangesThePasswordOnlyWhenOneIsGiven()
        {
            var id = SaveUser().Id;

            // No Password is given, so the stored hash must stay unchanged while the name and role
            // change.
            Assert.True(Users().Edit(new UserEditViewModel { Id = id, UserName = "Boss", RoleId = 2 }));
            Assert.Equal(("Boss", 2, Hash), (Stored(id).UserName, Stored(id).RoleId, Stored(id).Password));
            Assert.True(Users().Edit(new UserEditViewModel { Id = id, UserName = "Boss", Password = "new" }));
            Assert.Equal(new StringHelper().MD5Hash("new"), Stored(id).Password);
        }

        [Fact]
        public void GetByIdGivesOnlyALiveUser()
        {
            Assert.Equal("Admin", Users().GetById(SaveUser().Id).UserName);
            Assert.Null(Users().GetById(SaveUser("Gone", 1).Id));
        }

        [Fact]
        public void UserNameIsExistIgnoresCaseSpacesAndDeletedUsers()
        {
            SaveUser();
            SaveUser("Gone", 1);

            Assert.True(Users().UserNameIsExist(" ADMIN"));
            Assert.False(Users().UserNameIsExist("gone"));
        }

        [Fact]
        public void EmailIsExistIgnoresCaseSpacesAndDeletedUsers()
        {
            SaveUser();
            SaveUser("Gone", 1);

            Assert.True(Users().EmailIsExist("ADMIN@site.com "));
            Assert.False(Users().EmailIsExist("gone@site.com"));
        }

        [Fact]
        public void UserNameIsExistEditSkipsTheUserItself()
        {
            var id = SaveUser().Id;

            Assert.False(Users().UserNameIsExistEdit("admin", id));
            // The same name checked against a different Id counts as taken, because only the
            // user's own record is skipped.
            Assert.True(Users().UserNameIsExistEdit("admin", id + 1));
        }

        [Fact]
        public void EmailIsExistEditSkipsTheUserItself()
        {
            var id = SaveUser().Id;

            Assert.False(Users().EmailIsExistEdit("admin@site.com", id));
            Assert.True(Users().EmailIsExistEdit("admin@site.com", id + 1));
        }

        [Fact]
        public void DeleteMarksTheUserDeleted()
        {
            var id = SaveUser().Id;

            // Delete reports through a message string rather than a bool, and the test matches
            // that text exactly.
            Assert.Equal("Delete user successfuly.", Users().Delete(id));
            Assert.Equal(1, Stored(id).IsDeleted);
        }

        [Fact]
        public void EditProfileKeepsTheRole()
        {
            var id = SaveUser().Id;

            // UserProfileEditViewModel carries no role, so RoleId must stay at the seeded 1 while
            // the name, display name and password change.
            Assert.True(Users().EditProfile(new UserProfileEditViewModel { Id = id, UserName = "Me", DisplayName = "Me!", Password = "new" }));

            var user = Stored(id);
            Assert.Equal(("Me", "Me!", 1, new StringHelper().MD5Hash("new")), (user.UserName, user.DisplayName, user.RoleId, user.Password));
        }

        [Fact]
        public void GetRolesLeavesOutDeletedRoles()
        {
            Save(new Role { Name = "Admin" });
            Save(new Role { Name = "Gone", IsDeleted = 1 });

            Assert.Equal("Admin", Assert.Single(Roles().GetRoles()).Name);
        }

        [Fact]
        public void AddStoresTheRole()
        {
            Assert.True(Roles().Add(new RoleViewModel { Name = "Editor" }));
            Assert.Equal(("Editor", 0), (NewContext().Role.Single().Name, NewContext().Role.Single().IsDeleted));
        }

        [Fact]
        public void GetRoleByIdGivesTheRoleDeletedOrNot()
        {
            // Unlike the user lookup, the role lookup also returns soft-deleted roles, and an
            // unknown Id gives null.
            Assert.Equal("Gone", Roles().GetById(Save(new Role { Name = "Gone", IsDeleted = 1 }).Id).Name);
            Assert.Null(Roles().GetById(99));
        }

        [Fact]
        public void EditRenamesALiveRoleOnly()
        {
            var role = Roles().GetById(Save(new Role { Name = "Admin" }).Id);
            var deleted = Roles().GetById(Save(new Role { Name = "Gone", IsDeleted = 1 }).Id);
            // The chained assignment renames both fetched roles before each is passed to Edit.
            role.Name = deleted.Name = "Renamed";

            Assert.True(Roles().Edit(role));
            // Edit refuses the deleted role, so its stored name stays "Gone", as the next
            // assertion confirms.
            Assert.False(Roles().Edit(deleted));
            Assert.Equal(new[] { "Renamed", "Gone" }, NewContext().Role.OrderBy(r => r.Id).Select(r => r.Name));
        }

        [Fact]
        public void RoleNameIsExistIgnoresCaseSpacesAndDeletedRoles()
        {
            Save(new Role { Name = "Admin" });
            Save(new Role { Name = "Gone", IsDeleted = 1 });

            Assert.True(Roles().RoleNameIsExist(" ADMIN"));
            Assert.False(Roles().RoleNameIsExist("gone"));
        }

        [Fact]
        public void RoleNameIsExistForEditSkipsTheRoleItself()
        {
            var id = Save(new Role { Name = "Admin" }).Id;

            Assert.False(Roles().RoleNameIsExistForEdit("admin", id));
            // The same name checked against a different Id counts as taken, because only the
            // role's own record is skipped.
            Assert.True(Roles().RoleNameIsExistForEdit("admin", id + 1));
        }

        [Fact]
        public void DeleteMarksTheRoleDeleted()
        {
            var id = Save(new Role { Name = "Admin" }).Id;

            Assert.Equal("Delete role successfuly.", Roles().Delete(id));
            Assert.Equal(1, NewContext().Role.Single().IsDeleted);
        }
    }
}
