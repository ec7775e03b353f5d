/*
 * Profile fields for a social user, with a numeric Age beside a textual AgeRange.
 */
namespace Cynora.Social {
    public interface IUserProfile {
        string UserId { get; }
        string Name { get; }
        int Age { get; }
        string AgeRange { get; }
        string Email { get; }
        string Gender { get; }
    }
}
