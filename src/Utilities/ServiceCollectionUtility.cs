/*
 * An ISysatoBuilder extension typed by a DbContext and a trade type. As shown, it returns the same
 * builder so calls can chain.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Sysato.MP.Domain.Utilities
{
	public static class ServiceCollectionUtility
    {
        public static ISysatoBuilder AddSysatoTenpay<TDbContext, TTenpayTrade>(this ISysatoBuilder builder)
            where TDbContext : DbContext
            where TTenpayTrade : Domain.TenpayPayTrade
        {

            return builder;
        }
    }


}
