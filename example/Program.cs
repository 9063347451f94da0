/*
 * Creates a trade in a local SQLite file from the command-line code and amount, then marks it
 * paid. It prints the trade's status through a type descriptor before and after that change, then
 * lists every stored trade, oldest first.
 */
using Microsoft.EntityFrameworkCore;
using Sysato.MP.Domain.Domain;
using Sysato.MP.Domain.Enumerations;
using Sysato.MP.Domain.Utilities;
using Sysato.TypeDescription;
using System;
using System.Linq;

var descriptor = new TypeDescriptorBuilder<TenpayPayTrade>();
TenpayPayTrade.CreateTypeDescriptor(descriptor);

using var db = new TradeContext();
db.Database.EnsureCreated();
// Both args[0] and args[1] must be present, and args[1] must parse as a decimal, or this throws
// before anything is stored.
var trade = new TenpayPayTrade { Code = args[0], Amount = decimal.Parse(args[1]), Status = TenpayTradeStatus.Created.Id };
db.Add(trade);
db.SaveChanges();
Console.WriteLine($"{trade.Code}: {descriptor.Format("Status", trade.Status)}, next check at {trade.GetNextCheckAt()}");

trade.MarkPaid(DateTime.Now, "example");
// The row version is bumped before saving, as the tests do, so a copy that was loaded earlier
// conflicts when it is saved.
trade.UpdateRowVersion();
db.SaveChanges();
Console.WriteLine($"{trade.Code}: {descriptor.Format("Status", trade.Status)}, paid at {trade.PaidAt}, row version {trade.RowVersion}");

foreach (var stored in db.Set<TenpayPayTrade>().AsNoTracking().OrderBy(x => x.CreatedAt))
{
    Console.WriteLine($"{stored.Code} {stored.Amount} {descriptor.Format("Status", stored.Status)}");
}

public class TradeContext : DbContext
{
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite("Data Source=trades.db");
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.ApplyTenpayConfiguration<TenpayPayTrade>();
    }
}
