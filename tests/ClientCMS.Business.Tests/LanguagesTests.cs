using ClientCMS.Business.Backend.Languages;
using ClientCMS.Data.Models.POCO;
using System;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class LanguagesTests : DatabaseTest
    {
        [Fact]
        public void AddThenGetListOfLanguage()
        {
            Assert.True(new LanguagesControllerBusiness(NewContext()).Add(new Language { Name = "English", Code = "en", PublishedAt = DateTime.Now }));

            var language = Assert.Single(new LanguagesControllerBusiness(NewContext()).GetListOfLanguage());
            Assert.Equal("en", language.Code);
        }
    }
}
