// Stand-in for the Moonlit libraries, which no registry serves: only the members this library calls.
// TenpayClient stands in for the WeChat Pay API client, a payment service that is not rebuilt here.
using System;

namespace Moonlit
{
    public class TypeAliasAttribute : Attribute
    {
        public TypeAliasAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }
}

namespace Moonlit.Messaging
{
    public class MessageTopicAttribute : Attribute
    {
        public MessageTopicAttribute(string topic)
        {
            Topic = topic;
        }

        public string Topic { get; }
    }
}

namespace Moonlit.Domain
{
    public abstract class Enumeration
    {
        protected Enumeration(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }
    }

    public interface IIntRowVersion
    {
    }
}

namespace Moonlit.Weixin.Tenpay
{
    public class TenpayClient
    {
    }
}
