// Stand-in for the DI.Extensions library: the namespace is imported, nothing in it is used.
namespace DI.Extensions
{
    internal static class Marker
    {
    }
}
