/*
 * Represents a Tenpay payment trade: its amount, title, merchant and app identifiers, notify URL
 * and timestamps. Status holds an id from TenpayTradeStatus. MarkPaid moves the trade to Paid.
 * GetNextCheckAt works out a polling time that spreads out as the trade ages. RowVersion only
 * changes through UpdateRowVersion, and the EF configuration uses it as a concurrency token.
 */
using Sysato.MP.Domain.Enumerations;
using Sysato.TypeDescription;
using Moonlit;
using Moonlit.Domain;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Sysato.MP.Domain.Domain
{
    public class TenpayPayTrade
        : IIntRowVersion
    {
        public static void CreateTypeDescriptor(ITypeDescriptorBuilder<TenpayPayTrade> typeDescriptorBuilder)
        {
            typeDescriptorBuilder.Property(x => x.Status).AddEnumerationFormatter<TenpayTradeStatus>();
        }

        public TenpayPayTrade()
        {
            // CreatedAt takes local time, and GetNextCheckAt measures age against DateTime.Now, so
            // both must keep using the same clock.
            CreatedAt = DateTime.Now;
        }
        public DateTime CreatedAt { get; set; }

        public string Title { get; set; }
        public string Code { get; set; }

        public decimal Amount { get; set; }
        /// <summary>
        /// Holds a TenpayTradeStatus id (1 or 11). The constructor leaves it at 0 until something
        /// sets it.
        /// </summary>
        public int Status { get; set; }
        public int RowVersion { get; set; }

        public void MarkPaid(DateTime paidAt, string channelCode)
        {
            Status = TenpayTradeStatus.Paid.Id;
            ChannelCode = channelCode;
            PaidAt = paidAt;
            // PaidAt is the payment time the caller supplies, while ProcessedAt records when this
            // call ran.
            ProcessedAt = DateTime.Now;
        }

     
        public DateTime? ProcessedAt { get; set; }
        public DateTime? PaidAt { get; set; }

        public DateTime? NextCheckTime { get; set; }
        /// <summary>
        /// Returns now plus a delay that grows with age. A 45-second-old trade gets now+10s, a
        /// 40-minute-old one gets now+5min, and at 24 hours or older it returns null. It does not
        /// assign NextCheckTime.
        /// </summary>
        public DateTime? GetNextCheckAt()
        {
            var ts = DateTime.Now - CreatedAt;
            if (ts.TotalSeconds < 10)
            {
                return DateTime.Now.AddSeconds(5);
            }

            if (ts.TotalSeconds < 60)
            {
                return DateTime.Now.AddSeconds(10);
            }

            if (ts.TotalMinutes < 30)
            {
                return DateTime.Now.AddSeconds(60);
            }

            if (ts.TotalMinutes < 60)
            {
                return DateTime.Now.AddMinutes(5);
            }

            if (ts.TotalHours < 2)
            {
                return DateTime.Now.AddMinutes(10);
            }

            // 支付下单后的24小时，不再查询
            if (ts.TotalHours < 24)
            {
                return DateTime.Now.AddMinutes(30);
            }

            return null;
        }
        public string NotifyUrl { get; set; }

        public string ChannelCode { get; set; }


        public string MerchantId { get; set; }
        public string WeixinAppId { get; set; }
        public string WeixinSubAppId { get; set; }

        public void UpdateRowVersion()
        {
            // Call this before saving, so the RowVersion concurrency check sees a new value.
            RowVersion += 1;
        }
    }
}
