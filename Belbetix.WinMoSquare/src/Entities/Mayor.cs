/*
 * Plain data holder: type, checkins, message, count and a User.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Mayor
    {
        public string type { get; set; }

        public string checkins { get; set; }

        public User user { get; set; }

        public string message { get; set; }

        public int count { get; set; }
    }
}
