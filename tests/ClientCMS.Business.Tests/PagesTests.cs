/*
 * Tests PagesControllerBusiness: paged listing with language and title filters, creation and
 * editing that derive the URL from the title, one live home page per language, deletion refused
 * while a live menu item uses the page, carrier ordering, a preview built over the stored page
 * without saving, and page lists by role or user permission. Stored reloads a page with its
 * translations through another NewContext() so checks see stored values. HomeControllerBusiness
 * and MenuItemsControllerBusiness appear only where a page rule depends on them.
 */
using ClientCMS.Business.Backend.MenuItems;
using ClientCMS.Business.Backend.Pages;
using ClientCMS.Business.Corporate.Home;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class PagesTests : DatabaseTest
    {
        private PagesControllerBusiness Pages()
        {
            return new PagesControllerBusiness(NewContext());
        }

        private Page Stored(int id)
        {
            return NewContext().Pages.Include(p => p.Translations).Single(p => p.Id == id);
        }

        [Fact]
        public void GetPagesFiltersByLanguageAndTitleAndGivesTheFilteredTotalOnEveryRow()
        {
            var en = Save(NewLanguage("en"));
            var ar = Save(NewLanguage("ar"));
            foreach (var title in new[] { "Alpha", "Alphabet", "Beta" })
            {
                Save(new Page { Title = title, Url = title, LanguageId = en.Id });
            }
            Save(new Page { Title = "Alpha ar", Url = "a", LanguageId = ar.Id });
            Save(new Page { Title = "Alpha deleted", Url = "d", LanguageId = en.Id, DeletedAt = DateTime.Now });

            // The en language and "Alpha" match "Alpha" and "Alphabet" but not the Arabic page or
            // the deleted one; the paging arguments 1, 1 leave one row, yet its TotalPagesCount is
            // the filtered total 2, not the row count.
            var row = Assert.Single(Pages().GetPages(en.Id, "Alpha", 1, 1, null));
            Assert.Equal(2, row.TotalPagesCount);
            // Language 0 and an empty title apply no filter: all four live pages of both languages
            // come back, still without the deleted one.
            Assert.Equal(4, Pages().GetPages(0, "", 0, 10, null).Count);
        }

        [Fact]
        public void GetListOfDistinctPagesGivesThePublishedPages()
        {
            var en = Save(NewLanguage("en"));
            Save(new Page { Title = "Draft", Url = "draft", LanguageId = en.Id });
            Save(new Page { Title = "Old", Url = "old", LanguageId = en.Id, PublishedAt = DateTime.Now, DeletedAt = DateTime.Now });

            // Only "Old" has PublishedAt, and it is returned though deleted, so this list filters
            // on publishing alone.
            Assert.Equal("Old", Assert.Single(Pages().GetListOfDistinctPages()).Title);
        }

        [Fact]
        public void AllPageLeavesOutDeletedPages()
        {
            SavePage("live");
            Save(new Page { Title = "Gone", Url = "gone", Language = NewLanguage("ar"), DeletedAt = DateTime.Now });

            // The deleted Arabic page is left out whatever its language.
            Assert.Equal("live", Assert.Single(Pages().AllPage()).Title);
        }

        [Fact]
        public void AddDerivesTheUrlFromTheTitle()
        {
            var en = Save(NewLanguage("en"));

            // "About Us!" is lowercased, the space becomes a hyphen and the "!" is dropped, giving
            // "about-us"; Published true sets PublishedAt.
            var result = Pages().Add(new PageViewModel { Title = "About Us!", LanguageId = en.Id, Published = true });

            var page = Stored(result.Id);
            Assert.Equal("about-us", page.Url);
            Assert.NotNull(page.PublishedAt);
        }

        [Fact]
        public void AddSuffixesAUrlUsedInTheLanguageAndRefusesASecondLiveHomePage()
        {
            var en = Save(NewLanguage("en"));
            var ar = Save(NewLanguage("ar"));
            // Each Add gives the new id, or Id 0 with a message in Value when refused.
            var home = Pages().Add(new PageViewModel { Title = "Home", LanguageId = en.Id, IsHome = true });

            // A second English "Home" clashes with "home", so a hyphen and two lowercase letters
            // or digits are added; in Arabic "home" is free because URLs are checked per language,
            // and Arabic has no home page yet.
            Assert.Matches("^home-[a-z0-9]{2}$", Stored(Pages().Add(new PageViewModel { Title = "Home", LanguageId = en.Id }).Id).Url);
            Assert.Equal("home", Stored(Pages().Add(new PageViewModel { Title = "Home", LanguageId = ar.Id, IsHome = true }).Id).Url);
            // A second live English home page is refused; once the first is deleted a new one is
            // accepted, and HomeControllerBusiness.Index("en") finds it by its URL "new".
            var refused = Pages().Add(new PageViewModel { Title = "Other", LanguageId = en.Id, IsHome = true });
            Assert.Equal("You can not create more than one Home page !", refused.Value);
            Assert.Equal(0, refused.Id);
            Pages().Delete(home.Id);
            Pages().Add(new PageViewModel { Title = "New", LanguageId = en.Id, IsHome = true });
            Assert.Equal("new", new HomeControllerBusiness(NewContext()).Index("en").Url);
        }

        [Fact]
        public void GetByIdLoadsTheLanguageSectionsTypesCarriersAndItems()
        {
            var id = SavePage("about").Id;

            // GetById must load the language, sections, section types with their fields and data
            // types, and carriers with their items in one call.
            var page = Pages().GetById(id);

            var section = Assert.Single(page.Sections);
            Assert.Equal("en", page.Language.Code);
            Assert.Equal("Text", Assert.Single(section.SectionType.SectionTypeFields).DataType.Name);
            Assert.Equal("Details", Assert.Single(Assert.Single(section.SectionDataCarriers).Items).SectionTypeItem.Name);
        }

        [Fact]
        public void EditAppliesTheEditAndMakesAHomePageWhereTheLanguageHasNone()
        {
            var page = SavePage("about");
            // This home page is Arabic, so it does not stop the English page from becoming home.
            Save(new Page { Title = "Home", Url = "home", Language = NewLanguage("ar"), IsHome = true });

            // Published is not set, so PublishedAt ends null; the URL is derived again from the
            // new title.
            Assert.True(Pages().Edit(new PageViewModel { Id = page.Id, Title = "About Us", Content = "new", LanguageId = page.LanguageId, ThemeFile = "wide", IsHome = true }));

            var stored = Stored(page.Id);
            Assert.Equal(("About Us", "new", "about-us", "wide"), (stored.Title, stored.Content, stored.Url, stored.ThemeFile));
            Assert.Null(stored.PublishedAt);
            Assert.True(stored.IsHome);
        }

        [Fact]
        public void EditSuffixesADerivedUrlThatAnotherPageHas()
        {
            var en = Save(NewLanguage("en"));
            Save(new Page { Title = "Contact", Url = "contact", LanguageId = en.Id });
            var page = Save(new Page { Title = "Other", Url = "other", LanguageId = en.Id });

            // Retitling to "Contact" derives "contact", which another English page holds, so a
            // two-character suffix is added as in Add.
            Pages().Edit(new PageViewModel { Id = page.Id, Title = "Contact", LanguageId = en.Id });

            Assert.Matches("^contact-[a-z0-9]{2}$", Stored(page.Id).Url);
        }

        [Fact]
        public void EditKeepsAPageWithTranslationsMultilingual()
        {
            var page = SavePage("about");
            // An Arabic page whose Parent is this page counts as its translation, so Edit must
            // keep IsMultilingual true though the view model does not set it.
            Save(new Page { Title = "Translation", Url = "t", Language = NewLanguage("ar"), Parent = page });

            Pages().Edit(new PageViewModel { Id = page.Id, Title = "About", LanguageId = page.LanguageId });

            Assert.True(Stored(page.Id).IsMultilingual);
        }

        [Fact]
        public void DeleteRefusesAPageThatALiveMenuItemPointsAt()
        {
            var page = SavePage("about");
            var used = SavePage("used", language: NewLanguage("ar"));
            // The live item in a menu points at "used", so deleting that page is refused with a
            // message and no stamp until the item itself is deleted.
            var item = Save(new MenuItem { Page = used, MenuId = Save(new Menu { Title = "Main", LanguageId = used.LanguageId }).Id });

            Assert.Equal("Can't delete this page ,it used in menu", Pages().Delete(used.Id));
            Assert.Equal("Delete page successfuly", Pages().Delete(page.Id));
            Assert.NotNull(Stored(page.Id).DeletedAt);
            Assert.Null(Stored(used.Id).DeletedAt);
            new MenuItemsControllerBusiness(NewContext()).Delete(item.Id);
            Assert.Equal("Delete page successfuly", Pages().Delete(used.Id));
        }

        [Fact]
        public void UpdateOrderOrdersTheCarriersAsTheArrayGivesThem()
        {
            var section = SavePage("about").Sections.First();
            var second = Save(new SectionDataCarrier { SectionId = section.Id });
            var first = section.SectionDataCarriers.First();

            // UpdateOrder takes an array whose first element is a JSON array of carrier id
            // strings; each carrier's Order becomes its index there, so second gets 0 and first
            // gets 1.
            Assert.True(Pages().UpdateOrder(new[] { JsonConvert.SerializeObject(new[] { second.Id.ToString(), first.Id.ToString() }) }));

            var carriers = NewContext().SectionDataCarriers.ToDictionary(c => c.Id, c => c.Order);
            Assert.Equal((0, 1), (carriers[second.Id], carriers[first.Id]));
        }

        [Fact]
        public void IsExistTellsWhetherThePageIsStored()
        {
            var id = SavePage("about").Id;

            Assert.True(Pages().IsExist(id));
            // id + 1 has no stored page here.
            Assert.False(Pages().IsExist(id + 1));
        }

        [Fact]
        public void PreviewOverlaysTheSubmittedEditsWithoutSaving()
        {
            var page = SavePage("about", "old");
            var section = page.Sections.First();
            var carrier = section.SectionDataCarriers.First();
            var item = carrier.Items.First();
            // The model renames the stored section, matched by UUID, to "Edited" and adds a new
            // section of the same type.
            var model = new PreviewModel
            {
                PageTitle = "Preview",
                SectionList = new List<SectionViewModel> { new SectionViewModel { UUID = section.UUID, Title = "Edited", SectionTypeId = section.SectionType.Id } },
                NewSection = new SectionViewModel { Title = "Added", SectionTypeId = section.SectionType.Id, PageId = page.Id }
            };
            // Builds one carrier as JSON key/value pairs Id, Title, SectionId, itemId and Content;
            // an Id of 0 is used for a carrier with no stored row.
            string Fields(int id, string title, string content) => "{\"Items\":[{\"Key\":\"Id\",\"Value\":\"" + id + "\"},{\"Key\":\"Title\",\"Value\":\"" + title
                + "\"},{\"Key\":\"SectionId\",\"Value\":\"" + section.Id + "\"},{\"Key\":\"itemId\",\"Value\":\"" + item.Id + "\"},{\"Key\":\"Content\",\"Value\":\"" + content + "\"}]}";
            // Both carriers go in one DataCarriers list: the stored carrier edited to "Entry
            // edited" with content "new", then a clone with Id 0.
            var objectPar = "[{\"DataCarriers\":[" + Fields(carrier.Id, "Entry edited", "new") + "," + Fields(0, "Cloned", "copy") + "]}]";

            // Preview takes the page id, the serialized PreviewModel and the carrier JSON, and
            // returns a page built in memory.
            var preview = Pages().Preview(page.Id, JsonConvert.SerializeObject(model), objectPar);

            Assert.Equal("Preview", preview.Title);
            Assert.Equal(new[] { "Edited", "Added" }, preview.Sections.Select(s => s.Title));
            var carriers = preview.Sections.First().SectionDataCarriers;
            Assert.Equal(new[] { "Entry edited", "Cloned" }, carriers.Select(c => c.Title));
            Assert.Equal(new[] { "new", "copy" }, carriers.Select(c => c.Items.Single().Content));
            // The clone keeps Id 0 and gets Order 1 after the edited carrier; the stored title is
            // still "about", so nothing was written.
            Assert.Equal((0, 1), (carriers.Last().Id, carriers.Last().Order));
            Assert.Equal("about", Stored(page.Id).Title);
        }

        [Fact]
        public void GetPagesWithRolePermessionGivesTheGrantedPagesInEditModeAndTheOthersElse()
        {
            var granted = SavePage("granted");
            var other = SavePage("other", language: granted.Language);
            // Role 3 holds a row for "granted" only: edit mode gives the pages the role holds,
            // otherwise the pages it lacks.
            Save(new RolePermession { PageId = granted.Id, RoleId = 3 });

            Assert.Equal(granted.Id, Assert.Single(Pages().GetPagesWithRolePermession(3, true)).Id);
            Assert.Equal(other.Id, Assert.Single(Pages().GetPagesWithRolePermession(3, false)).Id);
        }

        [Fact]
        public void GetPagesWithUserPermessionGivesTheGrantedPagesInEditModeAndTheOthersElse()
        {
            var granted = SavePage("granted");
            var other = SavePage("other", language: granted.Language);
            var user = Save(new User { UserName = "editor" });
            // The same split by user: the user's row names "granted", so "other" is the page left
            // without rights.
            Save(new UserPermession { PageId = granted.Id, User = user });

            Assert.Equal(granted.Id, Assert.Single(Pages().GetPagesWithUserPermession(user.Id, true)).Id);
            Assert.Equal(other.Id, Assert.Single(Pages().GetPagesWithUserPermession(user.Id, false)).Id);
        }
    }
}
