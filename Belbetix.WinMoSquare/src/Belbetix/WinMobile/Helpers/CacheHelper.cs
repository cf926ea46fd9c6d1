/*
 * Holds one static Cache in memory, loads it from and saves it to "cache.db" as JSON, and
 * refetches check-ins from FoursquareHelper when IsExpired reports the stored date as stale. The
 * Cache created by the static constructor has null lists, so LoadCache must run before GetCheckIns
 * reads CheckIns.
 */
namespace Belbetix.WinMobile.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using Belbetix.WinMoSquare.Entities;
    using Belbetix.WinMoSquare.Helpers;

    public static class CacheHelper
    {
        private const string Path = "cache.db";

        private static Cache _cache;

        static CacheHelper()
        {
            _cache = new Cache();
        }

        public static bool IsExpired(DateTime refreshDate)
        {
            return true;
        }

        public static Cache GetCache()
        {
            return _cache;
        }

        public static void SaveCache()
        {
            string json = JsonConvert.SerializeObject(_cache);

            FileHelper.WriteAllText(Path, json);
        }

        public static void LoadCache()
        {
            if (File.Exists(Path))
            {
                var json = FileHelper.ReadAllText(Path);

                // A loaded file replaces the whole cache, and its lists are whatever the JSON
                // holds.
                _cache = JsonConvert.DeserializeObject<Cache>(json);
            }
            else
            {
                if (_cache.Cities == null)
                {
                    _cache.Cities = new CacheList<City>();
                }

                if (_cache.CheckIns == null)
                {
                    _cache.CheckIns = new CacheList<CheckIn>();
                }
            }
        }

        public static IList<CheckIn> GetCheckIns()
        {
            // Refetches and stamps the current time; otherwise the stored list is returned
            // unchanged.
            if (IsExpired(_cache.CheckIns.RefreshDate))
            {
                _cache.CheckIns.Data = FoursquareHelper.GetCheckIns();
                _cache.CheckIns.RefreshDate = DateTime.Now;
            }

            return _cache.CheckIns.Data;
        }

        public static void ClearCache()
        {
            // With no file on disk nothing is reset, including the in-memory cache.
            if (File.Exists(Path))
            {
                File.Delete(Path);

                _cache = new Cache();
                // The file is gone now, so LoadCache takes its else branch and fills the new
                // Cache's null lists with empty CacheLists.
                LoadCache();
            }
        }
    }
}
