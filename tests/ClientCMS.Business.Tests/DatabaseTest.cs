using ClientCMS.Data;
using ClientCMS.Data.Models.POCO;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using System;

namespace ClientCMS.Business.Tests
{
    /// <summary>
    /// Gives each test its own in-memory SQLite database with the schema made from the model.
    /// Each NewContext is a fresh context over it, so what one saves another reads from the
    /// database.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        private readonly SqliteConnection connection = new SqliteConnection("DataSource=:memory:");

        protected DatabaseTest()
        {
            connection.Open();
            NewContext().Database.EnsureCreated();
        }

        protected EFGCMSContext NewContext()
        {
            return new EFGCMSContext(new DbContextOptionsBuilder<EFGCMSContext>().UseSqlite(connection).Options);
        }

        /// <summary>
        /// Saves the entity with its graph: new rows are inserted, rows with an Id are updated.
        /// </summary>
        protected T Save<T>(T entity) where T : class
        {
            var context = NewContext();
            context.Update(entity);
            context.SaveChanges();
            return entity;
        }

        protected static Language NewLanguage(string code)
        {
            return new Language { Name = code, Code = code, PublishedAt = DateTime.Now };
        }

        /// <summary>
        /// Saves a published page with one section of a repeater type whose field is "Details",
        /// one entry (data carrier) and its item.
        /// </summary>
        protected Page SavePage(string url, string content = "text", Language language = null)
        {
            var field = new SectionTypeItem { Name = "Details", DataType = new DataType { Name = "Text" } };
            var type = new SectionType { Name = "Block", IsRepeater = true, PublishedAt = DateTime.Now, SectionTypeFields = { field } };
            var item = new Item { Content = content, SectionTypeItem = field };
            var carrier = new SectionDataCarrier { Title = "Entry", Url = url + "-entry", PublishedAt = DateTime.Now, Items = { item } };
            var section = new Section { Title = "Section", UUID = Guid.NewGuid(), SectionType = type, PublishedAt = DateTime.Now, SectionDataCarriers = { carrier } };
            return Save(new Page { Title = url, Url = url, PublishedAt = DateTime.Now, Language = language ?? NewLanguage("en"), Sections = { section } });
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
