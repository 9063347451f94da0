/*
 * A ModelBuilder extension that applies the trade configuration for a chosen trade type, using the
 * given table name or pay_tenpaypaytrade by default.
 */
using Sysato.MP.Domain.EntityConfiguration;
using Sysato.MP.Domain.Enumerations;
using Microsoft.EntityFrameworkCore;


namespace Sysato.MP.Domain.Utilities
{
    public static class DbContextUtility
    {
        public static void ApplyTenpayConfiguration<TTenpayTrade>(this ModelBuilder modelBuilder, string tenpayTradeTableName = "pay_tenpaypaytrade")
            where TTenpayTrade : Domain.TenpayPayTrade
        {
            modelBuilder.ApplyConfiguration(new TenpayTradeEntityTypeConfiguration<TTenpayTrade>(tenpayTradeTableName));
        }
    }
}
