/*
 * Describes a user as deserialized from API JSON, with names, photo, contact fields, friend
 * status, home city, latest check-in and badges.
 */
using System.Collections.Generic;

namespace Belbetix.WinMoSquare.Entities
{
    public class User
    {
        public string id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string photo { get; set; }
        public string gender { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
		public string friendstatus { get; set; }
        public City city { get; set; }
        public CheckIn checkin { get; set; }
        public List<Badge> badges { get; set; }
    }
}
