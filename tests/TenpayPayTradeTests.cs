/*
 * Tests TenpayPayTrade: the status and times MarkPaid sets, the age-based next-check schedule,
 * table mapping that rejects a duplicate code, row-version conflicts, status formatting and the
 * builder extension. Each test instance opens one in-memory SQLite connection, and every
 * TradeContext it creates shares it, so the data lasts until Dispose. Store builds the schema and
 * inserts rows, and Count reads a table with raw SQL.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Sysato.MP.Domain.Domain;
using Sysato.MP.Domain.Utilities;
using Sysato.TypeDescription;
using System;
using System.Linq;
using Xunit;

namespace Sysato.MP.Domain.Tests
{
    public class TradeContext : DbContext
    {
        private readonly SqliteConnection _connection;
        private readonly string _tableName;

        public TradeContext(SqliteConnection connection, string tableName = null)
        {
            _connection = connection;
            _tableName = tableName;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A model per context, so each can map its own table.
            optionsBuilder.UseSqlite(_connection).EnableServiceProviderCaching(false);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // With no name, the default table is used, which the mapping test shows is
            // pay_tenpaypaytrade.
            if (_tableName == null)
            {
                modelBuilder.ApplyTenpayConfiguration<TenpayPayTrade>();
            }
            else
            {
                modelBuilder.ApplyTenpayConfiguration<TenpayPayTrade>(_tableName);
            }
        }
    }

    public class TenpayPayTradeTests : IDisposable
    {
        /// <summary>
        /// An in-memory SQLite database lives only while this connection stays open.
        /// </summary>
        private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");

        public TenpayPayTradeTests()
        {
            _connection.Open();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private void Store(string tableName, params string[] codes)
        {
            using var db = new TradeContext(_connection, tableName);
            // This creates tables only when the database is still empty, so a second table name
            // needs a fresh database.
            db.Database.EnsureCreated();
            db.AddRange(codes.Select(x => new TenpayPayTrade { Code = x }));
            db.SaveChanges();
        }

        private long Count(string tableName)
        {
            using var command = _connection.CreateCommand();
            command.CommandText = "SELECT COUNT(*) FROM " + tableName;
            // SQLite returns COUNT(*) as a long, hence the cast.
            return (long)command.ExecuteScalar();
        }

        [Fact]
        public void MarkPaidSetsPaidStatusChannelAndTimes()
        {
            var trade = new TenpayPayTrade();
            var paidAt = new DateTime(2026, 12, 1, 8, 30, 0);

            trade.MarkPaid(paidAt, "wx");

            Assert.Equal(11, trade.Status);
            Assert.Equal("wx", trade.ChannelCode);
            Assert.Equal(paidAt, trade.PaidAt);
            // ProcessedAt takes the current time rather than paidAt, so it is checked within a
            // five-second window.
            Assert.InRange(trade.ProcessedAt.Value, DateTime.Now.AddSeconds(-5), DateTime.Now);
        }

        [Theory]
        [InlineData(0, 5.0)]
        [InlineData(45, 300.0)]
        [InlineData(24 * 60, null)]
        public void NextCheckThinsOutWithAge(int ageMinutes, double? secondsAhead)
        {
            var trade = new TenpayPayTrade { CreatedAt = DateTime.Now.AddMinutes(-ageMinutes) };

            var seconds = (trade.GetNextCheckAt() - DateTime.Now)?.TotalSeconds;

            // Rounding absorbs the small gap between the two DateTime.Now reads.
            Assert.Equal(secondsAhead, seconds == null ? null : Math.Round(seconds.Value));
        }

        [Fact]
        public void MappingStoresTradesByCodeInTheDefaultOrGivenTable()
        {
            Store(null, "A", "B");
            using (var db = new TradeContext(_connection))
            {
                Assert.Equal(new[] { "A", "B" }, db.Set<TenpayPayTrade>().Select(x => x.Code).OrderBy(x => x));
            }
            // A second trade with code A fails on save, and the count confirms that neither row
            // was lost.
            Assert.Throws<DbUpdateException>(() => Store(null, "A"));
            Assert.Equal(2, Count("pay_tenpaypaytrade"));

            // Closing the connection discards the in-memory database, so EnsureCreated builds
            // shop_trades instead of skipping creation.
            _connection.Close();
            _connection.Open();
            Store("shop_trades", "C");
            Assert.Equal(1, Count("shop_trades"));
        }

        [Fact]
        public void SecondSaveOfTheSameRowVersionConflicts()
        {
            Store(null, "A");
            using var first = new TradeContext(_connection);
            using var second = new TradeContext(_connection);
            var firstTrade = first.Set<TenpayPayTrade>().Single();
            var secondTrade = second.Set<TenpayPayTrade>().Single();

            firstTrade.MarkPaid(DateTime.Now, "wx");
            firstTrade.UpdateRowVersion();
            first.SaveChanges();
            // The second context still holds the row version it read before the first save, so its
            // update matches no row and EF Core reports a concurrency conflict.
            secondTrade.UpdateRowVersion();

            Assert.Throws<DbUpdateConcurrencyException>(() => second.SaveChanges());
        }

        [Fact]
        public void StatusShowsByEnumerationName()
        {
            var descriptor = new TypeDescriptorBuilder<TenpayPayTrade>();

            TenpayPayTrade.CreateTypeDescriptor(descriptor);

            // Format turns each stored id into the Name of the matching status enumeration.
            Assert.Equal("已付款", descriptor.Format("Status", 11));
            Assert.Equal("等待支付", descriptor.Format("Status", 1));
        }

        [Fact]
        public void AddSysatoTenpayReturnsTheGivenBuilder()
        {
            var builder = new SysatoBuilder();

            Assert.Same(builder, builder.AddSysatoTenpay<TradeContext, TenpayPayTrade>());
        }
    }
}
