/*
 * Defines the two trade states as an Enumeration. TenpayPayTrade.Status stores their ids, and the
 * names are display text.
 */
using Moonlit;
using Moonlit.Domain;

namespace Sysato.MP.Domain.Enumerations
{
    [TypeAlias("tenpayTradeStatus")]
    public class TenpayTradeStatus
        : Enumeration
    {
        public TenpayTradeStatus(int id, string name) : base(id, name)
        {
        }

        public static TenpayTradeStatus Created = new TenpayTradeStatus(1, "等待支付");
        public static TenpayTradeStatus Paid = new TenpayTradeStatus(11, "已付款");
    }

}
