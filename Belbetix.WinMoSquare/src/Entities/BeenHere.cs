/*
 * Holds two boolean flags, me and friends, with no further logic.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class BeenHere
    {
        public bool me { get; set; }

        public bool friends { get; set; }
    }
}
