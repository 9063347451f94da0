/*
 * Returns a TenpayClient looked up by name.
 */
using Moonlit.Weixin.Tenpay;

namespace Sysato.MP.Domain
{
    public interface ITenpayClientFactory
    {
        TenpayClient GetTenpayClient(string name);
    }
}
