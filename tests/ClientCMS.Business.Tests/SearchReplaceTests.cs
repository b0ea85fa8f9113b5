/*
 * Tests SearchAndReplace on item content, first limited by PageId to page "one", then over every
 * page when no PageId is given.
 */
using ClientCMS.Business.Backend.SearchReplaces;
using ClientCMS.Data.Models.BackOfficeViewModel;
using System.Linq;
using Xunit;

namespace ClientCMS.Business.Tests
{
    public class SearchReplaceTests : DatabaseTest
    {
        [Fact]
        public void SearchAndReplaceRewritesTheItemsOfEveryPageOrOfOne()
        {
            var page = SavePage("one", "old text");
            SavePage("two", "old news", page.Language);
            var search = new SearchReplaceControllerBusiness(NewContext());

            Assert.True(search.SearchAndReplace(new SearchAndReplace { SearchTerm = "old", Replace = "new", PageId = page.Id }));
            Assert.Equal(new[] { "new text", "old news" }, NewContext().Items.OrderBy(i => i.Id).Select(i => i.Content));
            // "ne" is found in both "new" and "news", and only those letters are replaced, giving
            // "NEw" and "NEws".
            Assert.True(new SearchReplaceControllerBusiness(NewContext()).SearchAndReplace(new SearchAndReplace { SearchTerm = "ne", Replace = "NE" }));
            Assert.Equal(new[] { "NEw text", "old NEws" }, NewContext().Items.OrderBy(i => i.Id).Select(i => i.Content));
        }
    }
}
