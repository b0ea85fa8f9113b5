/*
 * Exercises the section business logic against a real database context. Each test seeds data
 * through the shared base helpers, calls a fresh `SectionControllerBusiness`, and reads the
 * outcome back through yet another context, so every assertion checks what was stored rather than
 * tracked objects. The section that `SavePage` creates, typed "Text" and holding one carrier with
 * one "text" item, serves as the baseline the tests add to, edit, soft-delete, hard-delete or
 * reorder.
 */
using ClientCMS.Business.Backend.Sections;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class SectionsTests : DatabaseTest
    {
        /// <summary>
        /// Builds the business object over its own new context, so no call reuses entities tracked
        /// by an earlier one.
        /// </summary>
        private SectionControllerBusiness Sections()
        {
            return new SectionControllerBusiness(NewContext());
        }

        /// <summary>
        /// Reloads a section with its carriers from a new context; it returns null once the row is
        /// gone, which the hard-delete test relies on.
        /// </summary>
        private Section Stored(int id)
        {
            return NewContext().Sections.Include(s => s.SectionDataCarriers).SingleOrDefault(s => s.Id == id);
        }

        [Fact]
        public void AddGivesANonRepeaterTypeOneEmptyCarrierAndARepeaterNone()
        {
            var page = SavePage("about");
            var plain = Save(new SectionType { Name = "Text" });

            Assert.True(Sections().Add(new SectionViewModel { PageId = page.Id, SectionTypeId = plain.Id, Title = "Plain", IsWhiteBG = true, Published = true }));
            Assert.True(Sections().Add(new SectionViewModel { PageId = page.Id, SectionTypeId = page.Sections.First().SectionType.Id, Title = "Repeated" }));

            // Leaves out the seeded section and orders by Id, so index 0 is "Plain" and index 1 is
            // "Repeated".
            var added = NewContext().Sections.Include(s => s.SectionDataCarriers).Where(s => s.Id != page.Sections.First().Id).OrderBy(s => s.Id).ToList();
            // IsWhiteBG true is expected to give the "bg-white" class, order 2 follows the seeded
            // section, and the non-repeater type gets exactly one empty carrier.
            Assert.Equal(("Plain", 2, "bg-white", 1), (added[0].Title, added[0].SectionOrder, added[0].CssClass, added[0].SectionDataCarriers.Count));
            Assert.Equal(("Repeated", 3, 0), (added[1].Title, added[1].SectionOrder, added[1].SectionDataCarriers.Count));
            Assert.NotNull(added[0].PublishedAt);
            Assert.NotEqual(added[0].UUID, added[1].UUID);
        }

        [Fact]
        public void AddRefusesAnUnknownPageOrType()
        {
            var page = SavePage("about");

            // One past the only page's Id names no page, and 99 names no type, so each Add must
            // report false.
            Assert.False(Sections().Add(new SectionViewModel { PageId = page.Id + 1, SectionTypeId = page.Sections.First().SectionType.Id }));
            Assert.False(Sections().Add(new SectionViewModel { PageId = page.Id, SectionTypeId = 99 }));
        }

        [Fact]
        public void GetByIdLoadsThePageTypeCarriersAndItemsOfALiveSection()
        {
            var page = SavePage("about");
            var id = page.Sections.First().Id;

            var section = Sections().GetById(id);

            Assert.Equal("about", section.Page.Url);
            Assert.Equal("Text", section.SectionType.SectionTypeFields.Single().DataType.Name);
            Assert.Equal("text", section.SectionDataCarriers.Single().Items.Single().Content);
            // After a soft delete, GetById must treat the section as gone even though its row
            // remains.
            Sections().Delete(id);
            Assert.Null(Sections().GetById(id));
        }

        [Fact]
        public void IsExistIsFalseForADeletedSection()
        {
            var id = SavePage("about").Sections.First().Id;

            Assert.True(Sections().IsExist(id));
            Sections().Delete(id);
            Assert.False(Sections().IsExist(id));
        }

        [Fact]
        public void EditChangesTheSectionAndUnpublishesIt()
        {
            var section = SavePage("about").Sections.First();

            Assert.True(Sections().Edit(new SectionViewModel { Id = section.Id, SectionTypeId = section.SectionType.Id, Title = "New", TabTitle = "Tab", Content = "c" }));

            var stored = Stored(section.Id);
            // Leaving IsWhiteBG at its default is expected to store an empty class rather than
            // "bg-white".
            Assert.Equal(("New", "Tab", "c", ""), (stored.Title, stored.TabTitle, stored.Content, stored.CssClass));
            Assert.Null(stored.PublishedAt);
        }

        [Fact]
        public void AllSectionLeavesOutDeletedSections()
        {
            var page = SavePage("about");
            Save(new Section { Title = "Gone", Page = page, DeletedAt = DateTime.Now });

            Assert.Equal("Section", Assert.Single(Sections().AllSection()).Title);
        }

        [Fact]
        public void DeleteOnlyStampsTheSection()
        {
            var id = SavePage("about").Sections.First().Id;

            Assert.True(Sections().Delete(id));

            // The row must still load, with only DeletedAt set, unlike DeleteSection below.
            Assert.NotNull(Stored(id).DeletedAt);
        }

        [Fact]
        public void DeleteSectionRemovesTheSectionWithItsCarriersAndItems()
        {
            var id = SavePage("about").Sections.First().Id;

            Assert.True(Sections().DeleteSection(id));

            var context = NewContext();
            Assert.Null(Stored(id));
            Assert.Empty(context.SectionDataCarriers);
            Assert.Empty(context.Items);
        }

        [Fact]
        public void UpdateSectionOrderNumbersTheSectionsFromZero()
        {
            var page = SavePage("about");
            var second = Save(new Section { Title = "Second", Page = page });

            // The argument is a one-element array whose element is a JSON array of Id strings;
            // each position becomes that section's order, so "Second" gets 0 and the seeded
            // section gets 1.
            Assert.True(Sections().UpdateSectionOrder(new[] { JsonConvert.SerializeObject(new[] { second.Id.ToString(), page.Sections.First().Id.ToString() }) }));

            Assert.Equal(new[] { 1, 0 }, NewContext().Sections.OrderBy(s => s.Id).Select(s => s.SectionOrder));
        }
    }
}
