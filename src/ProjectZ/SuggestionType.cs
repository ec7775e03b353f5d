/*
 * Suggestion kinds: None, which is the default, Tip or Purchase.
 */
namespace Cynora.ProjectZ
{
    public enum SuggestionType
    {
        None,
        Tip,
        Purchase
    }
}
