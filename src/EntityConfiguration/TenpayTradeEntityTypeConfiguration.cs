/*
 * Maps any TenpayPayTrade subtype to a table named by the caller, with Code as the key and
 * RowVersion as the optimistic concurrency token.
 */
using Sysato.MP.Domain.Domain;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace Sysato.MP.Domain.EntityConfiguration
{

    public class TenpayTradeEntityTypeConfiguration<T>
        : IEntityTypeConfiguration<T>
        where T : TenpayPayTrade
    {
        private readonly string _tableName;
        public TenpayTradeEntityTypeConfiguration(string tableName)
        {
            _tableName = tableName;
        }
        public void Configure(EntityTypeBuilder<T> builder)
        {
            builder.ToTable(_tableName);
            builder.HasKey(x => x.Code);
            // Updates match on the loaded RowVersion, so a row changed elsewhere in the meantime
            // causes a concurrency failure.
            builder.Property(x => x.RowVersion).IsConcurrencyToken();
        }
    }

}
