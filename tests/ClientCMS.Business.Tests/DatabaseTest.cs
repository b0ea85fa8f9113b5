using ClientCMS.Data;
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

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
