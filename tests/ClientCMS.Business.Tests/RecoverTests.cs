/*
 * Tests RecoverManagerControllerBusiness, which lists soft-deleted pages, sections and carriers
 * and clears their DeletedAt stamp. Sections and carriers are listed only while their page or
 * section is live, though a section can still be recovered by id after its page is deleted.
 */
using ClientCMS.Business.Backend.Recover;
using ClientCMS.Data.Models.POCO;
using System;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class RecoverTests : DatabaseTest
    {
        private RecoverManagerControllerBusiness Recover()
        {
            return new RecoverManagerControllerBusiness(NewContext());
        }

        [Fact]
        public void RecoverPageBringsBackADeletedPage()
        {
            var page = SavePage("about");
            page.DeletedAt = DateTime.Now;
            Save(page);
            // A live page in the same language must not show among the deleted ones.
            SavePage("live", language: page.Language);

            Assert.Equal(page.Id, Assert.Single(Recover().GetDeletedPages()).Id);
            Assert.True(Recover().RecoverPage(page.Id));
            Assert.Empty(Recover().GetDeletedPages());
        }

        [Fact]
        public void RecoverSectionsBringsBackADeletedSectionOfALivePage()
        {
            var page = SavePage("about");
            var section = page.Sections.First();
            section.DeletedAt = DateTime.Now;
            Save(section);

            Assert.Equal(section.Id, Assert.Single(Recover().GetDeletedSections()).Id);
            // Once the page is deleted its section leaves the list, yet RecoverSections by id
            // still clears the section's stamp.
            page.DeletedAt = DateTime.Now;
            Save(page);
            Assert.Empty(Recover().GetDeletedSections());
            Assert.True(Recover().RecoverSections(section.Id));
            Assert.Null(NewContext().Sections.Single().DeletedAt);
        }

        [Fact]
        public void RecoverItemsBringsBackADeletedCarrierOfALiveSection()
        {
            var carrier = SavePage("about").Sections.First().SectionDataCarriers.First();
            carrier.DeletedAt = DateTime.Now;
            Save(carrier);

            // The deleted carrier comes with its section and that section's page loaded.
            Assert.Equal("about", Assert.Single(Recover().GetDeletedItems()).Section.Page.Url);
            Assert.True(Recover().RecoverItems(carrier.Id));
            Assert.Empty(Recover().GetDeletedItems());
        }
    }
}
