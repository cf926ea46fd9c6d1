/*
 * Pairs a list of items with the time it was last refreshed.
 */
namespace Belbetix.WinMoSquare.Entities
{
    using System;
    using System.Collections.Generic;

    public class CacheList<T>
    {
        public DateTime RefreshDate;

        public IList<T> Data;

        public CacheList()
        {
            // MinValue marks a list that has never been refreshed.
            RefreshDate = DateTime.MinValue;
            Data = new List<T>();
        }
    }
}
