/*
 * A message on topic tenpay.pay that carries only the Code of the trade to check.
 */
using Moonlit;
using Moonlit.Messaging;

namespace Sysato.MP.Domain.IntegratedMessages
{
    [MessageTopic("tenpay.pay")]
    [TypeAlias("tenpayPayCheckMessage")]
    public class TenpayPayCheckMessage
    {
        public string Code { get; set; }
    }
}
