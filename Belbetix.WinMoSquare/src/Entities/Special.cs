/*
 * Plain data holder linking an id, type and message to a Venue.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Special
    {
        public string id { get; set; }

        public string type { get; set; }

        public string message { get; set; }

        public Venue venue { get; set; }
    }
}
