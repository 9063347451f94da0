// Stand-in for the Sysato host's builder, which no registry serves; nothing calls a member of it.
namespace Microsoft.Extensions.DependencyInjection
{
    public interface ISysatoBuilder
    {
    }

    public class SysatoBuilder : ISysatoBuilder
    {
    }
}
