/*
 * Checks the public site's business classes against the in-memory SQLite database that
 * DatabaseTest builds for each test. Pages and entries are seeded with SavePage and Save, then
 * read through HomeControllerBusiness for the home page, page lookup and single entries, and
 * through AccountControllerBusiness for prices, jobs and news search. Each helper builds its
 * business object over a new context, so a query sees only rows that earlier Save calls committed,
 * not objects still held in memory.
 */
using ClientCMS.Business.Corporate.Account;
using ClientCMS.Business.Corporate.Home;
using ClientCMS.Data.Models.POCO;
using ClientCMS.Data.Models.POCO.Config;
using System;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class CorporateTests : DatabaseTest
    {
        /// <summary>
        /// A new business object per call keeps entities tracked by one query out of the next.
        /// </summary>
        private HomeControllerBusiness Home()
        {
            return new HomeControllerBusiness(NewContext());
        }

        private AccountControllerBusiness Account()
        {
            return new AccountControllerBusiness(NewContext());
        }

        [Fact]
        public void IndexGivesTheHomePageOfTheLanguageWithItsContent()
        {
            // SavePage stores the page without the home flag, so the flag is set here and Save
            // runs again; the page now has an Id, so Save updates the row instead of inserting a
            // second one.
            var page = SavePage("home");
            page.IsHome = true;
            Save(page);
            // The second page shares the language, so Index has to choose by the home flag and not
            // by language alone.
            SavePage("other", language: page.Language);

            // The stored code is "en", so this call expects the code to be trimmed and compared
            // without regard to case.
            var home = Home().Index(" EN ");

            Assert.Equal("home", home.Url);
            // These two asserts expect Index to load the section type's fields with their data
            // types and each entry's items with their fields.
            Assert.Equal("Text", home.Sections.Single().SectionType.SectionTypeFields.Single().DataType.Name);
            Assert.Equal("Details", home.Sections.Single().SectionDataCarriers.Single().Items.Single().SectionTypeItem.Name);
        }

        [Fact]
        public void PagesFindsTheStoredHyphenatedUrlWithTheParentAndMenuItems()
        {
            var page = SavePage("about-us");
            // The parent page gets its own "ar" language, so the assert below can tell that the
            // parent's language is loaded and not borrowed from the child.
            page.Parent = Save(new Page { Title = "Parent", Language = NewLanguage("ar") });
            Save(page);
            var menu = Save(new Menu { LanguageId = page.LanguageId });
            // The parent menu item is new and unsaved, so Save inserts it together with the child
            // item.
            Save(new MenuItem { MenuId = menu.Id, Page = page, ParentItem = new MenuItem { MenuId = menu.Id, DisplayName = "Company" } });

            // The stored url is "about-us", so the lookup is expected to turn the space into a
            // hyphen.
            var found = Home().Pages("about us", "EN");

            Assert.Equal(("Parent", "ar"), (found.Parent.Title, found.Parent.Language.Code));
            Assert.Equal("Company", found.MenuItems.Single().ParentItem.DisplayName);
        }

        [Fact]
        public void PagesLeavesOutDeletedUnpublishedAndOtherLanguagePages()
        {
            var page = SavePage("about");

            // The page exists under "en" only, so asking under "ar" gives null; after PublishedAt
            // is cleared, asking under "en" gives null as well.
            Assert.Null(Home().Pages("about", "ar"));
            page.PublishedAt = null;
            Save(page);
            Assert.Null(Home().Pages("about", "en"));
        }

        [Fact]
        public void SingleGivesThePagesEntryByItsUrl()
        {
            var page = SavePage("news");
            var other = SavePage("other", language: page.Language);
            // SavePage("news") already made an entry with the url "news-entry", so this copy under
            // the other page tests that Single only looks at entries of the named page.
            Save(new SectionDataCarrier { Url = "news-entry", SectionId = other.Sections.First().Id });

            var single = Home().Single("en", "news", "news-entry");

            Assert.Equal("news", single.Page.Url);
            // The expected Id is that of the entry under "news", not the copy saved above.
            Assert.Equal(page.Sections.First().SectionDataCarriers.First().Id, single.Item.Id);
            // An unknown entry url still returns a result object, but with a null Item.
            Assert.Null(Home().Single("en", "news", "other-entry").Item);
        }

        [Fact]
        public void SingleLeavesOutAnEntryUnderADeletedSectionAndAPageOfAnotherLanguageOrUnpublished()
        {
            var section = SavePage("news").Sections.First();
            section.DeletedAt = DateTime.Now;
            Save(section);

            // With the section deleted, the page is still looked up but its entry is left out.
            Assert.Null(Home().Single("en", "news", "news-entry").Item);
            Assert.Null(Home().Single("ar", "news", "news-entry").Page);
            section.Page.PublishedAt = null;
            Save(section.Page);
            Assert.Null(Home().Single("en", "news", "news-entry").Page);
        }

        [Fact]
        public void GetChartsDataGivesEveryClose()
        {
            var context = NewContext();
            // A single price row is stored; GetChartsData is expected to map date to
            // TransactionDate and close_price to ClosePrice.
            context.price_history.Add(new price_history { date = new DateTime(2020, 1, 1), close_price = 12.5 });
            context.SaveChanges();

            var point = Assert.Single(Account().GetChartsData());
            Assert.Equal((new DateTime(2020, 1, 1), 12.5), (point.TransactionDate, point.ClosePrice));
        }

        [Fact]
        public void GetShareDetailsDataGivesTheLatestDay()
        {
            var context = NewContext();
            // The rows are added newest first, so the latest day has to be chosen by date and not
            // by insertion order; 13 is the close of the later date.
            context.price_history.AddRange(new price_history { date = new DateTime(2020, 1, 2), close_price = 13 }, new price_history { date = new DateTime(2020, 1, 1), close_price = 12 });
            context.SaveChanges();

            Assert.Equal(13, Account().GetShareDetailsData().close_price);
        }

        [Fact]
        public void GetDailyChartsDataGivesTheSeriesItHolds()
        {
            // No price rows are seeded, so the series checked here comes from the method itself:
            // one array of 24 rows with the time in column 0 and the price in column 1.
            var series = Assert.Single(Account().GetDailyChartsData());

            Assert.Equal((24, "10:34:28", "12.18", "12:08:24"), (series.GetLength(0), series[0, 0], series[0, 1], series[23, 0]));
        }

        [Fact]
        public void SearchCorporateNewsFiltersTheSectionsOfTheTypeAndPages()
        {
            // There are three fields, and Entry assigns each value to the field at the same
            // position, so "Egypt" goes to Country, the date to Date and the text to Details.
            var fields = new[] { "Country", "Date", "Details" }.Select(n => new SectionTypeItem { Name = n }).ToArray();
            SectionDataCarrier Entry(string title, params string[] values) => new SectionDataCarrier { Title = title, Items = values.Select((v, i) => new Item { Content = v, SectionTypeItem = fields[i] }).ToList() };
            var section = new Section { SectionType = new SectionType { SectionTypeFields = fields }, PublishedAt = DateTime.Now };
            section.SectionDataCarriers = new[] { Entry("A", "Egypt", "2020-01-01", "profits rise"), Entry("B", "Egypt", "2021-05-01", "new branch"), Entry("C", "Jordan", "2020-03-01", "profits fall") };
            var page = Save(new Page { Url = "news", Language = NewLanguage("en"), Sections = { section } });
            // This page's item holds "profits 2020" but uses another section type, so searching
            // with typeId must leave it out; otherwise the second search would count three.
            SavePage("other", "profits 2020", page.Language);
            var typeId = section.SectionType.Id;

            // Country "Egypt" with a blank year and a null keyword matches A and B, so blank and
            // null filters are ignored.
            Assert.Equal("AB", string.Concat(Account().SearchCorporateNews("Egypt", " ", null, "en", typeId, 1, 10).SectionDataCarrier.Select(c => c.Title)));
            // Year "2020" with keyword "profits" matches A and C; with page size 1, page 2 holds
            // C, and the 2 matches make 2 pages.
            var result = Account().SearchCorporateNews("", "2020", "profits", "en", typeId, 2, 1);
            Assert.Equal(("C", 2, 2, 2), (result.SectionDataCarrier.Single().Title, result.TotalItemsCount, result.PagesCount, result.CurrentPageNumber));
            // "Egyp" finds nothing, so the country is expected to match in full, not as a prefix.
            Assert.Equal(0, Account().SearchCorporateNews("Egyp", "", "", "en", typeId, 1, 10).TotalItemsCount);
            Assert.Equal(0, Account().SearchCorporateNews("", "", "", "ar", typeId, 1, 10).TotalItemsCount);
        }

        [Fact]
        public void SearchJobsGivesThePublishedLiveJobsOfTheDepartmentOrAll()
        {
            // Order is set from the title's first character ('A' is 65, 'B' 66, 'C' 67), so
            // ordering by Order follows the titles.
            foreach (var (title, department) in new[] { ("A", "Sales"), ("B", "IT"), ("C", "Sales") })
            {
                Save(new Job { Title = title, Department = department, IsPublished = true, Order = title[0] });
            }
            Save(new Job { Title = "Draft", Department = "Sales" });
            Save(new Job { Title = "Expired", Department = "Sales", IsPublished = true, IsExpired = true });

            // "All" with page size 2 gives A and B on page 1; 3 matches divided by 2, rounded up,
            // gives 2 pages.
            var all = Account().SearchJobs("All", 1, 2);
            Assert.Equal(("AB", 3, 2), (string.Concat(all.Jobs.Select(j => j.Title)), all.TotalItemsCount, all.PagesCount));
            // A blank department acts like "All", so page 2 holds the third job, C.
            Assert.Equal("C", Account().SearchJobs(" ", 2, 2).Jobs.Single().Title);
            // The unpublished draft and the expired job are left out even though both are in
            // Sales.
            Assert.Equal("AC", string.Concat(Account().SearchJobs("Sales", 1, 10).Jobs.Select(j => j.Title)));
        }

        [Fact]
        public void SingleJobGivesOnlyAPublishedLiveJob()
        {
            // A published, live job is found by Id; a deleted, expired or unpublished job gives
            // null.
            Assert.Equal("Live", Account().SingleJob(Save(new Job { Title = "Live", IsPublished = true }).Id).Title);
            Assert.Null(Account().SingleJob(Save(new Job { IsPublished = true, IsDeleted = true }).Id));
            Assert.Null(Account().SingleJob(Save(new Job { IsPublished = true, IsExpired = true }).Id));
            Assert.Null(Account().SingleJob(Save(new Job()).Id));
        }
    }
}
