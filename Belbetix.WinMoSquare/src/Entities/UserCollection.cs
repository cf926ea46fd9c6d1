/*
 * Wraps a list of User entries under the name Users.
 */
using System.Collections.Generic;

namespace Belbetix.WinMoSquare.Entities
{
    public class UserCollection
    {
        public List<User> Users { get; set; }
    }
}
