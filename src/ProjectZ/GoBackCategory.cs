/*
 * Categories for back-navigation handling; Normal is the zero default.
 */
namespace Cynora.ProjectZ
{
    public enum GoBackCategory
    {
        Normal,
        Cancellable,
        NA
    }
}
