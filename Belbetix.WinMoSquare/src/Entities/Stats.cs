/*
 * Holds a check-in count and a been-here value for a user.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Stats
    {
        public int checkins { get; set; }
        public BeenHere beenhere { get; set; }
    }
}
