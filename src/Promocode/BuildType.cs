/*
 * Build flavours Prod, which is the default, and Dev, used for choosing a connection.
 */
namespace Cynora.Promocode
{
    // Denotes the build. Do not use for conditional compilation/builds
    // Use for picking connection url only.
    public enum BuildType
    {
        Prod,
        Dev
    }
}
