/*
 * One check-in record: its id, creation time and texts kept as strings, plus a nested mayor, score
 * list, venue and user that FS reads null-safely.
 */
using System.Collections.Generic;

namespace Belbetix.WinMoSquare.Entities
{
    public class CheckIn
    {
        public string id { get; set; }
        public string created { get; set; }
        public string display { get; set; }
        public string shout { get; set; }
        public string message { get; set; }
        public Mayor mayor { get; set; }
        public List<Score> scoring { get; set; }
        public Venue venue { get; set; }
        public User user { get; set; }
    }
}
