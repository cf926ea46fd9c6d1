/*
 * Groups the cached check-ins and cities, each with its own refresh date.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Cache
    {
        public CacheList<CheckIn> CheckIns { get; set; }
        public CacheList<City> Cities { get; set; }
    }
}
