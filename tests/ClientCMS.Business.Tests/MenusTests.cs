/*
 * Exercises the menu business classes against a database: MenusControllerBusiness for menu lists,
 * adding, updating, soft deletion and title, language and location checks;
 * MenuItemsControllerBusiness for the grouped item tree, page choices, reordering and soft
 * deletion; and MenuBusiness for the menu read by location and language code. Each test seeds rows
 * through the Save helpers, then calls a business object built over its own NewContext() and reads
 * results back through another NewContext() instead of reusing the instances it saved. Deletion is
 * checked as a DeletedAt stamp, and most queries are expected to skip stamped and unpublished
 * rows.
 */
using ClientCMS.Business.Backend.MenuItems;
using ClientCMS.Business.Backend.Menus;
using ClientCMS.Business.Corporate.Menus;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class MenusTests : DatabaseTest
    {
        /// <summary>
        /// Builds a new business object on every call, so each call in a test runs on its own
        /// context; the tests call Menus() again instead of keeping one instance.
        /// </summary>
        private MenusControllerBusiness Menus()
        {
            return new MenusControllerBusiness(NewContext());
        }

        private MenuItemsControllerBusiness Items()
        {
            return new MenuItemsControllerBusiness(NewContext());
        }

        /// <summary>
        /// Saves a published menu; the defaults "Main" and "header" are what the title and location
        /// checks below match, and PublishedAt is set because those checks ignore unpublished
        /// menus.
        /// </summary>
        private Menu SaveMenu(string title = "Main", string location = "header")
        {
            return Save(new Menu { Title = title, Location = location, Language = NewLanguage("en"), PublishedAt = DateTime.Now });
        }

        /// <summary>
        /// Saves a menu whose root item "A" (English page "a", Arabic page "a-ar") has a child "A1"
        /// with a child "A1a", and a root item "B".
        /// </summary>
        private Menu SaveMenuWithItems()
        {
            var menu = SaveMenu();
            // The English page shares the menu's language id, while the Arabic page gets a
            // language of its own; both have Url "a", and only their titles tell them apart in the
            // asserts.
            var page = Save(new Page { Title = "a", Url = "a", LanguageId = menu.LanguageId, PublishedAt = DateTime.Now });
            var arabic = Save(new Page { Title = "a-ar", Url = "a", Language = NewLanguage("ar"), PublishedAt = DateTime.Now });
            // Local helper: an item with no parent is marked IsRoot, and every item points at both
            // pages, so each level of the tree has an English and an Arabic title to check.
            MenuItem Item(string name, MenuItem parent) => Save(new MenuItem { MenuId = menu.Id, DisplayName = name, IsRoot = parent == null, ParentItem = parent, PageId = page.Id, PageId_ar = arabic.Id, PublishedAt = DateTime.Now });
            // Arguments are evaluated first, so A is saved first, then A1 under A, then A1a under
            // A1, giving three levels.
            Item("A1a", Item("A1", Item("A", null)));
            Item("B", null);
            return menu;
        }

        [Fact]
        public void GetListOfMenuLoadsTheCreatorAndLanguageOfLiveMenus()
        {
            // Only this menu is live; the second is already stamped deleted, so GetListOfMenu must
            // give one row, with Creator and Language loaded rather than null.
            Save(new Menu { Title = "Main", Language = NewLanguage("en"), Creator = new User { UserName = "admin" } });
            Save(new Menu { Title = "Gone", Language = NewLanguage("ar"), DeletedAt = DateTime.Now });

            var menu = Assert.Single(Menus().GetListOfMenu());
            Assert.Equal(("admin", "en"), (menu.Creator.UserName, menu.Language.Code));
        }

        [Fact]
        public void AddStoresTheMenu()
        {
            // Add reports success as true; the title is then read back from storage.
            Assert.True(Menus().Add(new Menu { Title = "Main", LanguageId = Save(NewLanguage("en")).Id }));
            Assert.Equal("Main", NewContext().Menus.Single().Title);
        }

        [Fact]
        public void GetByIdGivesOnlyALiveMenu()
        {
            var menu = SaveMenu();

            Assert.Equal("Main", Menus().GetById(menu.Id).Title);
            // After Delete the row still exists with a stamp, yet GetById returns null because it
            // skips stamped menus.
            Menus().Delete(menu.Id);
            Assert.Null(Menus().GetById(menu.Id));
        }

        [Fact]
        public void UpdateSavesTheMenu()
        {
            var menu = SaveMenu();
            menu.Title = "Footer";

            // The changed instance is passed straight to Update, and the new title must be what a
            // fresh read finds.
            Assert.True(Menus().Update(menu));
            Assert.Equal("Footer", NewContext().Menus.Single().Title);
        }

        [Fact]
        public void IsExistIsFalseForADeletedMenu()
        {
            Assert.True(Menus().IsExist(SaveMenu().Id));
            // A menu saved with DeletedAt already set counts as missing even though its row
            // exists.
            Assert.False(Menus().IsExist(Save(new Menu { Language = NewLanguage("ar"), DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void DeleteOnlyStampsTheMenu()
        {
            var id = SaveMenu().Id;

            // The second Delete on the same id returns false because the menu is already stamped;
            // the row stays, only DeletedAt is set.
            Assert.True(Menus().Delete(id));
            Assert.False(Menus().Delete(id));
            Assert.NotNull(NewContext().Menus.Single().DeletedAt);
        }

        [Fact]
        public void MenuTitleIsExistIgnoresCaseAndSpacesAndUnpublishedMenus()
        {
            SaveMenu();
            // "Draft" has no PublishedAt, so its title does not count as taken.
            Save(new Menu { Title = "Draft", Language = NewLanguage("ar") });

            // " MAIN " matches "Main" once trimmed and compared without regard to case.
            Assert.True(Menus().MenuTitleIsExist(" MAIN "));
            Assert.False(Menus().MenuTitleIsExist("Draft"));
        }

        [Fact]
        public void MenuTitleIsExistForEditSkipsTheMenuItself()
        {
            var menu = SaveMenu();

            // Passing the menu's own id leaves it out, so the only menu does not clash with
            // itself; another id, such as id + 1, still finds "main" taken.
            Assert.False(Menus().MenuTitleIsExist("main", menu.Id));
            Assert.True(Menus().MenuTitleIsExist("main", menu.Id + 1));
        }

        [Fact]
        public void MenuIsVaildWhenAPublishedMenuHasTheLanguageAndLocation()
        {
            var menu = SaveMenu();

            // " Header" matches the stored "header" once trimmed and compared without case;
            // another location, or a language id with no menu, gives false.
            Assert.True(Menus().MenuIsVaild(menu.LanguageId, " Header"));
            Assert.False(Menus().MenuIsVaild(menu.LanguageId, "footer"));
            Assert.False(Menus().MenuIsVaild(menu.LanguageId + 1, "header"));
        }

        [Fact]
        public void GetAllPagesGroupsTheItemsUnderTheirParents()
        {
            var menu = SaveMenuWithItems();
            // C is a root on the first stored page, the English "a", but with no Arabic page, so
            // its Arabic title must come back null.
            Save(new MenuItem { MenuId = menu.Id, DisplayName = "C", IsRoot = true, PageId = NewContext().Pages.First().Id, PublishedAt = DateTime.Now });

            var model = Items().GetAllPages(menu.Id);

            // Exactly two groups: MId 0 for the roots and one keyed on A, which holds A1; A1a gets
            // no group and shows only in A1's SubChildList, with IsHasChild true on A1.
            Assert.Equal(new[] { 0, 1 }, model.MenuPageList.Select(g => g.Key.MId).OrderBy(i => i));
            var roots = model.MenuPageList.Single(g => g.Key.MId == 0).MenuItemList;
            // Roots keep the order A, B, C.
            Assert.Equal(new[] { "A", "B", "C" }, roots.Select(i => i.DisplayNameI));
            Assert.Equal(("a", null), (roots[2].PageTitleI, roots[2].ArPageTitileI));
            var child = Assert.Single(model.MenuPageList.Single(g => g.Key.DisplayNameI == "A").MenuItemList);
            Assert.Equal(("A1", "a", "a-ar", true), (child.DisplayNameI, child.PageTitleI, child.ArPageTitileI, child.IsHasChild));
            Assert.Equal("A1a", Assert.Single(child.SubChildList).DisplayNameI);
        }

        [Fact]
        public void GetAllPagesOffersTheLivePublishedPagesOfEachLanguageButTheHomePages()
        {
            var en = Save(NewLanguage("en"));
            var ar = Save(NewLanguage("ar"));
            // For each language one page is live, published and not home; the home page, the
            // unpublished draft and the deleted page must each be left out.
            foreach (var language in new[] { en, ar })
            {
                Save(new Page { Title = "Live " + language.Code, LanguageId = language.Id, PublishedAt = DateTime.Now });
                Save(new Page { Title = "Home", LanguageId = language.Id, PublishedAt = DateTime.Now, IsHome = true });
                Save(new Page { Title = "Draft", LanguageId = language.Id });
                Save(new Page { Title = "Gone", LanguageId = language.Id, PublishedAt = DateTime.Now, DeletedAt = DateTime.Now });
            }

            // No menu is saved here, yet the page lists are still expected for menu id 1.
            var model = Items().GetAllPages(1);

            // English pages come in SitePageList by PageTitle, Arabic ones in ArabicPageList by
            // Text.
            Assert.Equal("Live en", Assert.Single(model.SitePageList).PageTitle);
            Assert.Equal("Live ar", Assert.Single(model.ArabicPageList).Text);
        }

        [Fact]
        public void AddStoresTheMenuItem()
        {
            // The item methods report through a message string instead of a bool, and the expected
            // text must match exactly.
            Assert.Equal("Add menu item successfuly!", Items().Add(new MenuItem { MenuId = SaveMenu().Id, DisplayName = "A" }));
            Assert.Equal("A", NewContext().MenuItems.Single().DisplayName);
        }

        [Fact]
        public void EditSavesTheMenuItem()
        {
            var item = Save(new MenuItem { MenuId = SaveMenu().Id, DisplayName = "A" });
            item.DisplayName = "B";

            Assert.Equal("Edit menu item successfuly!", Items().Edit(item));
            Assert.Equal("B", NewContext().MenuItems.Single().DisplayName);
        }

        [Fact]
        public void GetByIdLoadsThePagesOfALiveItem()
        {
            var menu = SaveMenuWithItems();
            var id = NewContext().MenuItems.Single(i => i.DisplayName == "B").Id;

            var item = Items().GetById(id);

            // B points at the English page "a" and the Arabic page "a-ar", and GetById loads both.
            Assert.Equal(("a", "a-ar"), (item.Page.Title, item.Page_ar.Title));
            Items().Delete(id);
            Assert.Null(Items().GetById(id));
        }

        [Fact]
        public void DeleteStampsTheItem()
        {
            var item = Save(new MenuItem { MenuId = SaveMenu().Id });

            Assert.Equal("Delete menu item successfuly!", Items().Delete(item.Id));
            // Deleting an item that is already stamped returns an empty string instead of the
            // success message.
            Assert.Equal("", Items().Delete(item.Id));
            Assert.NotNull(NewContext().MenuItems.Single().DeletedAt);
        }

        [Fact]
        public void UpdateMenuItemOrderMakesParentsRootsThenLinksTheChildren()
        {
            var menu = SaveMenuWithItems();
            var ids = NewContext().MenuItems.ToDictionary(i => i.DisplayName, i => i.Id);

            // A1 is sent as a parent with order 2 and B as a child of A1 with order 1; afterwards
            // A1 must be a root with no parent and B no longer a root but under A1.
            Items().UpdateMenuItemOrder(new MenuItemOrederViewModel
            {
                ParentItemList = new List<MenuItemOreder> { new MenuItemOreder { MenuItemId = ids["A1"], menuItemOreder = 2 } },
                ChildItemList = new List<MenuItemOreder> { new MenuItemOreder { MenuItemId = ids["B"], menuItemOreder = 1, ParentItemId = ids["A1"] } }
            });

            var items = NewContext().MenuItems.Include(i => i.ParentItem).ToDictionary(i => i.DisplayName);
            Assert.Equal((true, null, 2), (items["A1"].IsRoot, items["A1"].ParentItem, items["A1"].ItemOrder));
            Assert.Equal((false, "A1", 1), (items["B"].IsRoot, items["B"].ParentItem.DisplayName, items["B"].ItemOrder));
        }

        [Fact]
        public void GetMenuLoadsTheLiveMenusRootItemsWithThreeLevelsOfChildrenAndPages()
        {
            // Setup: a deleted header menu, an unpublished header menu, and the published Main
            // menu whose root B is then stamped deleted.
            Menus().Delete(SaveMenu("Gone").Id);
            Save(new Menu { Title = "Draft", Location = "header", Language = NewLanguage("en") });
            SaveMenuWithItems();
            Items().Delete(NewContext().MenuItems.Single(i => i.DisplayName == "B").Id);

            // "HEADER" matches the stored "header" without regard to case, yet the language code
            // "EN" finds no menu, as the last assert shows.
            var menu = new MenuBusiness(NewContext()).GetMenu("HEADER", "en");

            Assert.Equal("Main", menu.Title);
            Assert.DoesNotContain(menu.MenuItems, i => i.DisplayName == "B");

            var root = menu.MenuItems.Single(i => i.DisplayName == "A");
            var child = Assert.Single(root.ChildItems);
            // A, A1 and A1a come back three levels deep, with pages loaded on the root and its
            // child.
            Assert.Equal(("a", "a", "A1a"), (root.Page.Title, child.Page.Title, Assert.Single(child.ChildItems).DisplayName));
            // Language is loaded on the menu, since reading it does not throw, but its Pages
            // collection is not.
            Assert.Null(menu.Language.Pages);
            Assert.Null(new MenuBusiness(NewContext()).GetMenu("header", "EN"));
        }
    }
}
