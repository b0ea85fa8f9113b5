/*
 * Tests the business classes for section types, their fields and data types: listing, adding,
 * editing, existence checks and deletion. SavedType takes the section type of a page from
 * SavePage, which these tests expect to carry one field named "Details" of data type "Text".
 * Deleting a type or data type stamps DeletedAt and is refused while something live uses it, while
 * deleting a field removes the row.
 */
using ClientCMS.Business.Backend.DataTypes;
using ClientCMS.Business.Backend.SectionTypeItems;
using ClientCMS.Business.Backend.SectionTypes;
using ClientCMS.Data.Models.BackOfficeViewModel;
using ClientCMS.Data.Models.POCO;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class SectionTypesTests : DatabaseTest
    {
        private SctionTypeControllerBusiness Types()
        {
            return new SctionTypeControllerBusiness(NewContext());
        }

        private SectionTypeItemsControllerBusiness Fields()
        {
            return new SectionTypeItemsControllerBusiness(NewContext());
        }

        private DataTypesControllerBusiness DataTypes()
        {
            return new DataTypesControllerBusiness(NewContext());
        }

        private SectionType SavedType()
        {
            return SavePage("about").Sections.First().SectionType;
        }

        [Fact]
        public void GetSectionTypesGivesThePublishedLiveTypes()
        {
            Save(new SectionType { Name = "Live", PublishedAt = DateTime.Now });
            Save(new SectionType { Name = "Draft" });
            Save(new SectionType { Name = "Gone", PublishedAt = DateTime.Now, DeletedAt = DateTime.Now });

            // Only the published type that is not deleted is listed.
            Assert.Equal("Live", Assert.Single(Types().GetSectionTypes()).Name);
        }

        [Fact]
        public void AllSectionTypeGivesTheLiveFields()
        {
            // A deleted extra field on the same type must be left out, leaving "Details".
            Save(new SectionTypeItem { Name = "Gone", SectionType = SavedType(), DeletedAt = DateTime.Now });

            Assert.Equal("Details", Assert.Single(Types().AllSectionType()).Name);
        }

        [Fact]
        public void AddStoresAPublishedType()
        {
            // Published true sets PublishedAt, and IsRepeater is stored as given.
            var type = Types().Add(new SectionTypeViewModel { Name = "Gallery", IsRepeater = true, Published = true });

            var stored = NewContext().SectionTypes.Single(t => t.Id == type.Id);
            Assert.Equal(("Gallery", true), (stored.Name, stored.IsRepeater));
            Assert.NotNull(stored.PublishedAt);
        }

        [Fact]
        public void GetByIdLoadsTheFields()
        {
            Assert.Equal("Details", Types().GetById(SavedType().Id).SectionTypeFields.Single().Name);
        }

        [Fact]
        public void IsExistIsFalseForADeletedType()
        {
            Assert.True(Types().IsExist(SavedType().Id));
            Assert.False(Types().IsExist(Save(new SectionType { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void EditRenamesAndUnpublishes()
        {
            // The view model leaves Published false, so Edit clears PublishedAt on both the
            // returned type and the stored one.
            var type = Types().Edit(new SectionTypeViewModel { Id = SavedType().Id, Name = "Renamed" });

            Assert.Equal("Renamed", NewContext().SectionTypes.Single().Name);
            Assert.Null(type.PublishedAt);
            Assert.Null(NewContext().SectionTypes.Single().PublishedAt);
        }

        [Fact]
        public void DeleteIsRefusedNamingTheSectionThatUsesTheType()
        {
            var used = SavedType();
            var free = Save(new SectionType { Name = "Free" });

            // The refusal names the title of the section that uses the type, "Section" here; with
            // an empty title the text ends "page .".
            Assert.Equal("Delete this sectionType failed,it used in section in page Section.", Types().Delete(used.Id));
            Assert.Equal("Delete this sectionType successfuly.", Types().Delete(free.Id));
            Assert.Equal("Delete this sectionType failed,it used in section in page .", Types().Delete(Save(new Section { Title = "", SectionType = new SectionType() }).SectionType.Id));
            // Only the free type gets stamped, since both refused deletes leave their type live.
            Assert.Equal(new[] { false, true, false }, NewContext().SectionTypes.OrderBy(t => t.Id).Select(t => t.DeletedAt != null));
        }

        [Fact]
        public void GetDataGrpouListGroupsTheDataTypes()
        {
            Save(new DataTypeGroup { GroupName = "Basic", DataTypes = { new DataType { Name = "Text" }, new DataType { Name = "Image" } } });

            var items = Types().GetDataGrpouList();

            // Each data type becomes an item with its name as Text and its group, in the order
            // saved.
            Assert.Equal(new[] { "Text", "Image" }, items.Select(i => i.Text));
            Assert.All(items, i => Assert.Equal("Basic", i.Group.Name));
        }

        [Fact]
        public void AllSectionTypeItemGivesTheLiveFields()
        {
            Save(new SectionTypeItem { Name = "Gone", SectionType = SavedType(), DeletedAt = DateTime.Now });

            Assert.Equal("Details", Assert.Single(Fields().AllSectionTypeItem()).Name);
        }

        [Fact]
        public void AddFieldLinksTheDataTypeAndSectionType()
        {
            var type = SavedType();
            var dataType = Save(new DataType { Name = "Image" });

            // Add links the field to the data type and section type by their ids and keeps
            // Required.
            Assert.True(Fields().Add(new SectionTypeItemViewModel { Name = "Photo", Required = true, DataTypeId = dataType.Id, SectionTypeId = type.Id }));

            var field = NewContext().SectionTypeItems.Include(f => f.DataType).Include(f => f.SectionType).Single(f => f.Name == "Photo");
            Assert.Equal(("Image", type.Id, true), (field.DataType.Name, field.SectionType.Id, field.Required));
        }

        [Fact]
        public void GetFieldByIdGivesOnlyALiveField()
        {
            var field = SavedType().SectionTypeFields.First();

            Assert.Equal("Details", Fields().GetById(field.Id).Name);
            // A field stored as deleted gives null.
            Assert.Null(Fields().GetById(Save(new SectionTypeItem { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void FieldIsExistIsFalseForADeletedField()
        {
            Assert.True(Fields().IsExist(SavedType().SectionTypeFields.First().Id));
            Assert.False(Fields().IsExist(Save(new SectionTypeItem { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void EditFieldChangesTheNameAndDataType()
        {
            var field = SavedType().SectionTypeFields.First();
            var image = Save(new DataType { Name = "Image" });

            // Edit changes the name and moves the field to another data type by id.
            Assert.True(Fields().Edit(new SectionTypeItemViewModel { Id = field.Id, Name = "Photo", DataTypeId = image.Id }));

            var stored = NewContext().SectionTypeItems.Include(f => f.DataType).Single(f => f.Id == field.Id);
            Assert.Equal(("Photo", "Image"), (stored.Name, stored.DataType.Name));
        }

        [Fact]
        public void DeleteFieldRemovesIt()
        {
            // Unlike the other deletes, this one removes the row, so nothing is left.
            Assert.True(Fields().Delete(Save(new SectionTypeItem { Name = "Free" }).Id));

            Assert.Empty(NewContext().SectionTypeItems);
        }

        [Fact]
        public void GetListOfDataTypesLoadsTheGroupOfTheLiveTypes()
        {
            Save(new DataType { Name = "Text", DataTypeGroup = new DataTypeGroup { GroupName = "Basic" } });
            Save(new DataType { Name = "Gone", DeletedAt = DateTime.Now });

            // The deleted data type is left out, and the live one comes with its group loaded.
            Assert.Equal("Basic", Assert.Single(DataTypes().GetListOfDataTypes()).DataTypeGroup.GroupName);
        }

        [Fact]
        public void GetListOfDataTypeGroupGivesTheLiveGroups()
        {
            Save(new DataTypeGroup { GroupName = "Basic" });
            Save(new DataTypeGroup { GroupName = "Gone", DeletedAt = DateTime.Now });

            Assert.Equal("Basic", Assert.Single(DataTypes().GetListOfDataTypeGroup()).GroupName);
        }

        [Fact]
        public void AddDataTypeGivesItItsId()
        {
            // Add returns the data type with the id given when it was stored.
            Assert.True(DataTypes().Add(new DataType { Name = "Text" }).Id > 0);
        }

        [Fact]
        public void UpdateDataTypeCopiesTheEditedValues()
        {
            var id = Save(new DataType { Name = "Text" }).Id;

            // Name, Editor and IsList are copied onto the stored row by id.
            Assert.True(DataTypes().Update(new DataType { Id = id, Name = "Rich text", Editor = "html", IsList = true }));

            var stored = NewContext().DataTypes.Single();
            Assert.Equal(("Rich text", "html", true), (stored.Name, stored.Editor, stored.IsList));
        }

        [Fact]
        public void DataTypeIsExistIsFalseForADeletedType()
        {
            Assert.True(DataTypes().IsExist(Save(new DataType()).Id));
            Assert.False(DataTypes().IsExist(Save(new DataType { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void DeleteDataTypeIsRefusedWhileALiveFieldUsesIt()
        {
            var used = SavedType().SectionTypeFields.First();
            var free = Save(new DataType { Name = "Free" });
            // free is used only by a deleted field, which does not block its deletion.
            Save(new SectionTypeItem { DataType = free, DeletedAt = DateTime.Now });

            Assert.Equal("Can't delete this data type, it used in SectionTypeItems.", DataTypes().Delete(used.DataType.Id));
            Assert.Equal("Delete this data type successfuly.", DataTypes().Delete(free.Id));
            // After its deletion free counts as missing.
            Assert.False(DataTypes().IsExist(free.Id));
        }
    }
}
