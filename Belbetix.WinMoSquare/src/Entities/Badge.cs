/*
 * Plain data holder for a badge, filled from API JSON.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Badge
    {
        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string description { get; set; }
    }
}
