/*
 * Names a group by Type and holds its list of Venues.
 */
namespace Belbetix.WinMoSquare.Entities
{
    using System.Collections.Generic;

    public class VenueGroup
    {
        public string Type { get; set; }

        public IList<Venue> Venues { get; set; }
    }
}
