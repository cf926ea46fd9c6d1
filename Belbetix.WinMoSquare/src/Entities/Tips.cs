/*
 * Wraps a list of Groups objects under a single property.
 */
namespace Belbetix.WinMoSquare.Entities
{
    using System.Collections.Generic;

    public class Tips
    {
        public IList<Groups> groups { get; set; }
    }
}
