/*
 * Holds a tips reply: a group value, its type and tips.
 */
using System.Collections.Generic;

namespace Belbetix.WinMoSquare.Entities
{
    public class Groups
    {
        public object group { get; set; }
        public string type { get; set; }
        public List<Tip> tips;
    }
}
