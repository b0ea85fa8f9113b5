/*
 * Checks the back office language and media business classes over a per-test SQLite database, each
 * built over its own new context. Languages are expected to be listed only when published and not
 * deleted, and to refuse deletion while a page uses them. Media and media type lookups are
 * expected to pass over deleted rows.
 */
using ClientCMS.Business.Backend.Languages;
using ClientCMS.Business.Backend.Medias;
using ClientCMS.Data.Models.POCO;
using System;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class LanguagesTests : DatabaseTest
    {
        private LanguagesControllerBusiness Languages()
        {
            return new LanguagesControllerBusiness(NewContext());
        }

        private MediaControllerBusiness Media()
        {
            return new MediaControllerBusiness(NewContext());
        }

        [Fact]
        public void AddThenGetListOfLanguage()
        {
            Assert.True(Languages().Add(NewLanguage("en")));
            // A language without PublishedAt and one with DeletedAt are both stored; neither
            // should be listed.
            Languages().Add(new Language { Code = "draft" });
            Save(new Language { Code = "gone", PublishedAt = DateTime.Now, DeletedAt = DateTime.Now });

            Assert.Equal("en", Assert.Single(Languages().GetListOfLanguage()).Code);
        }

        [Fact]
        public void GetListOfLanguageDistinctGivesThePublishedLiveLanguages()
        {
            Save(NewLanguage("en"));
            Save(NewLanguage("ar"));
            Save(new Language { Code = "draft" });

            // The published languages are expected in the order they were saved, with the draft
            // left out.
            Assert.Equal(new[] { "en", "ar" }, Languages().GetListOfLanguageDistinct().Select(l => l.Code));
        }

        [Fact]
        public void GetByIdGivesOnlyALiveLanguage()
        {
            Assert.Equal("en", Languages().GetById(Save(NewLanguage("en")).Id).Code);
            Assert.Null(Languages().GetById(Save(new Language { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void UpdateCopiesTheNameAndCode()
        {
            var id = Save(NewLanguage("en")).Id;

            // The new Language carries only the Id, Name and Code; Update is expected to copy the
            // name and code onto the stored row and set UpdatedAt.
            Assert.True(Languages().Update(new Language { Id = id, Name = "Arabic", Code = "ar" }));

            var stored = NewContext().Languages.Single();
            Assert.Equal(("Arabic", "ar"), (stored.Name, stored.Code));
            Assert.NotNull(stored.UpdatedAt);
        }

        [Fact]
        public void IsExistIsFalseForADeletedLanguage()
        {
            Assert.True(Languages().IsExist(Save(NewLanguage("en")).Id));
            Assert.False(Languages().IsExist(Save(new Language { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void DeleteIsRefusedWhileAPageUsesTheLanguage()
        {
            var used = SavePage("about").Language;
            var free = Save(NewLanguage("ar"));

            // The returned messages tell the two cases apart, and only the language in use stays
            // live.
            Assert.Equal("Can't delete this language, it used in pages", Languages().Delete(used.Id));
            Assert.Equal("Delete language successfuly", Languages().Delete(free.Id));
            Assert.Equal(new[] { used.Id }, NewContext().Languages.Where(l => l.DeletedAt == null).Select(l => l.Id));
        }

        [Fact]
        public void AddMediumGivesItBack()
        {
            // Add returns the medium with the Id that the database assigned.
            var medium = Media().Add(new Medium { Name = "logo.png" });

            Assert.Equal(medium.Id, NewContext().Media.Single().Id);
        }

        [Fact]
        public void GetByFilenameIgnoresCase()
        {
            Save(new Medium { Name = "Logo.PNG" });

            Assert.Equal("Logo.PNG", Media().GetByFilename("logo.png").Name);
        }

        [Fact]
        public void GetImageMediaTypeFindsTheLiveImageType()
        {
            Save(new MediaType { Name = "Video" });
            // The deleted "image" type is passed over for the live "Image" type.
            Save(new MediaType { Name = "image", DeletedAt = DateTime.Now });
            var image = Save(new MediaType { Name = "Image" });

            Assert.Equal(image.Id, Media().GetImageMediaType().Id);
        }

        [Fact]
        public void UpdateMediumSavesItOrGivesNullWhenTheSaveFails()
        {
            var medium = Save(new Medium { Name = "old.png" });
            medium.Name = "new.png";

            Media().Update(medium);

            Assert.Equal("new.png", NewContext().Media.Single().Name);
            // No medium with Id 99 is stored, so the save fails and Update returns null.
            Assert.Null(Media().Update(new Medium { Id = 99 }));
        }

        [Fact]
        public void MediumIsExistIsFalseForADeletedMedium()
        {
            Assert.True(Media().IsExist(Save(new Medium()).Id));
            Assert.False(Media().IsExist(Save(new Medium { DeletedAt = DateTime.Now }).Id));
        }

        [Fact]
        public void IsExistMediaTypeIsFalseForADeletedType()
        {
            // A deleted media type is reported as not existing.
            Assert.True(Media().IsExistMediaType(Save(new MediaType()).Id));
            Assert.False(Media().IsExistMediaType(Save(new MediaType { DeletedAt = DateTime.Now }).Id));
        }
    }
}
