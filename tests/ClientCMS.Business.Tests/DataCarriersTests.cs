/*
 * Checks the back office business classes for data carriers and items against a per-test SQLite
 * database. SavedCarrier seeds a page with SavePage and returns its one carrier, which already
 * holds one item on the "Details" field. Results are read back through NewContext, so the asserts
 * only see committed rows. The tests expect deleting a carrier to set its DeletedAt while keeping
 * the row, but removing or deleting an item to drop the row.
 */
using ClientCMS.Business.Backend.DataCarriers;
using ClientCMS.Business.Backend.Items;
using ClientCMS.Business.Models.Backend;
using ClientCMS.Data.Models.POCO;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class DataCarriersTests : DatabaseTest
    {
        private DataCarriersControllerBusiness Carriers()
        {
            return new DataCarriersControllerBusiness(NewContext());
        }

        private ItemsControllerBusiness Items()
        {
            return new ItemsControllerBusiness(NewContext());
        }

        /// <summary>
        /// SavePage stores exactly one section, carrier and item, so First always picks those.
        /// </summary>
        private SectionDataCarrier SavedCarrier()
        {
            return SavePage("about").Sections.First().SectionDataCarriers.First();
        }

        [Fact]
        public void AddStoresTheCarrierUnderItsSection()
        {
            var section = SavePage("about").Sections.First();

            // The section was saved by another context; the carrier gets both its key and the
            // section object.
            var result = Carriers().Add(new SectionDataCarrier { Title = "New", SectionId = section.Id, Section = section });

            Assert.Equal(section.Id, NewContext().SectionDataCarriers.Single(c => c.Id == result.Id).SectionId);
        }

        [Fact]
        public void GetByIdLoadsTheSectionPageLanguageAndItems()
        {
            // The business object uses a fresh context, so the section, page, language and item
            // field data must be loaded by GetById itself.
            var carrier = Carriers().GetById(SavedCarrier().Id);

            Assert.Equal("en", carrier.Section.Page.Language.Code);
            Assert.Equal("Text", carrier.Items.Single().SectionTypeItem.DataType.Name);
        }

        [Fact]
        public void UpdateSavesTheCarrier()
        {
            var carrier = SavedCarrier();
            carrier.Title = "Renamed";

            // The carrier was loaded by another context, so Update has to save an untracked
            // object.
            Assert.True(Carriers().Update(carrier));
            Assert.Equal("Renamed", NewContext().SectionDataCarriers.Single().Title);
        }

        [Fact]
        public void DeleteOnlyStampsTheCarrier()
        {
            var id = SavedCarrier().Id;

            // Delete returns true and IsExist then reports false, yet the row remains with
            // DeletedAt set.
            Assert.True(Carriers().Delete(id));
            Assert.False(Carriers().IsExist(id));
            Assert.NotNull(NewContext().SectionDataCarriers.Single().DeletedAt);
        }

        [Fact]
        public void TogglePublishesAndUnpublishes()
        {
            var id = SavedCarrier().Id;

            // Show false clears PublishedAt, and Show true sets it again.
            Assert.True(Carriers().Toggle(new ToggleParamters { Id = id, Show = false }));
            Assert.Null(NewContext().SectionDataCarriers.Single().PublishedAt);
            Assert.True(Carriers().Toggle(new ToggleParamters { Id = id, Show = true }));
            Assert.NotNull(NewContext().SectionDataCarriers.Single().PublishedAt);
        }

        [Fact]
        public void IsExistTellsWhetherALiveCarrierHasTheId()
        {
            var id = SavedCarrier().Id;

            Assert.True(Carriers().IsExist(id));
            // Only one carrier exists, so id + 1 has no row.
            Assert.False(Carriers().IsExist(id + 1));
        }

        [Fact]
        public void AddItemsStoresTheItems()
        {
            var context = NewContext();
            // Find loads the carrier into the same context that AddItems uses, so the new items
            // refer to a carrier that context already tracks.
            var carrier = context.SectionDataCarriers.Find(SavedCarrier().Id);

            Assert.True(new DataCarriersControllerBusiness(context).AddItems(new List<Item> { new Item { Content = "a", SectionDataCarrier = carrier }, new Item { Content = "b", SectionDataCarrier = carrier } }));
            // Three rows are the seeded item plus the two added here.
            Assert.Equal(3, NewContext().Items.Count());
        }

        [Fact]
        public void RemoveItemsRemovesTheItems()
        {
            var item = SavedCarrier().Items.First();

            // An Item holding only the Id is enough to remove the stored row.
            Assert.True(Carriers().RemoveItems(new List<Item> { new Item { Id = item.Id } }));
            Assert.Empty(NewContext().Items);
        }

        [Fact]
        public void GetSectionTypeItemByIdGivesALiveField()
        {
            var field = SavedCarrier().Items.First().SectionTypeItem;

            Assert.Equal("Details", Carriers().GetSectionTypeItemById(field.Id).Name);
        }

        [Fact]
        public void GetSectionByIdLoadsThePageLanguage()
        {
            var section = SavedCarrier().Section;

            Assert.Equal("en", Carriers().GetSectionById(section.Id).Page.Language.Code);
        }

        [Fact]
        public void GetListOfItemsLeavesOutDeletedItems()
        {
            // One deleted item and one live item are stored; only the live one should be listed.
            Save(new Item { Content = "gone", DeletedAt = DateTime.Now });
            Save(new Item { Content = "live" });

            Assert.Equal("live", Assert.Single(Items().GetListOfItems()).Content);
        }

        [Fact]
        public void AddItemStoresIt()
        {
            Assert.True(Items().Add(new Item { Content = "new" }));
            Assert.Equal("new", NewContext().Items.Single().Content);
        }

        [Fact]
        public void GetItemByIdGivesOnlyALiveItem()
        {
            Assert.Equal("live", Items().GetById(Save(new Item { Content = "live" }).Id).Content);
            // A deleted item gives null rather than the row.
            Assert.Null(Items().GetById(Save(new Item { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void UpdateItemSavesIt()
        {
            var item = Save(new Item { Content = "old" });
            item.Content = "new";

            Assert.True(Items().Update(item));
            Assert.Equal("new", NewContext().Items.Single().Content);
        }

        [Fact]
        public void ItemIsExistIsFalseForADeletedItem()
        {
            Assert.True(Items().IsExist(Save(new Item()).Id));
            Assert.False(Items().IsExist(Save(new Item { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void DeleteItemRemovesALiveItem()
        {
            var deleted = Save(new Item { DeletedAt = DateTime.Now });

            Assert.True(Items().Delete(Save(new Item()).Id));
            // Deleting an item that is already deleted returns false, and the next assert shows
            // that the live item's row was removed entirely.
            Assert.False(Items().Delete(deleted.Id));
            Assert.Equal(deleted.Id, NewContext().Items.Single().Id);
        }
    }
}
