/*
 * A closed set of seven result kinds, internal to this assembly.
 */
namespace Belbetix.WinMoSquare.WinMobile.Controllers
{
    internal enum ResultType
    {
        Name,
        Address,
        Call,
        Email,
        Text,
        Venue,
        Badges
    }
}
