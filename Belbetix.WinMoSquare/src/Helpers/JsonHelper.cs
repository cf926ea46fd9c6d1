/*
 * Turns raw foursquare JSON text into entities, treating any body shorter than 50 characters that
 * contains "null" as no result. DeserializeList and DeserializeEntity parse the body, take the
 * named root element and deserialize it, while CleanJson instead rewrites the text so the wanted
 * object or array sits at the top level. Each parsing method catches any failure and rethrows a
 * new exception whose message carries the raw JSON, with the original kept as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Belbetix.Core.Extensions;

namespace Belbetix.WinMoSquare.Helpers
{
    public static class JsonHelper
    {
        public static string CleanJsonNull(string json)
        {
            // Example: {"checkin":null} has 16 characters and contains "null", so it becomes
            // empty; a longer body with a null value inside is kept. json must not be null.
            if (json.Length < 50 && json.Contains("null"))
            {
                return string.Empty;
            }
            return json;
        }

        public static IList<T> DeserializeList<T>(string json, string rootListName)
        {
            try
            {
                // Unlike CleanJsonNull, a null body is allowed here and returns null through the
                // next check.
                if (json != null && json.Length < 50 && json.Contains("null"))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(json))
                    return null;
                var jRoot = JObject.Parse(json);
                // If the root name is missing, the indexer yields null and the Children call
                // fails, which ends up in the wrapped exception below.
                var jTokens = jRoot[rootListName].Children().ToList();
                IList<T> output = new List<T>();
                foreach (var jToken in jTokens)
                {
                    // Each child is written back to text and deserialized on its own, so a list of
                    // N children gives a list of N items in the same order.
                    var item = JsonConvert.DeserializeObject<T>(jToken.ToString());
                    output.Add(item);
                }
                return output;
            }
            catch (Exception ex)
            {
                // The new message appends the raw JSON after the original message, and the
                // original exception is kept as the inner exception.
                throw new Exception("{0}\r\njson:\r\n{1}".FormatWith(ex.Message, json), ex);
            }
        }

        public static T DeserializeEntity<T>(string json, string rootName)
        {
            try
            {
                if (json != null && json.Length < 50 && json.Contains("null"))
                {
                    return default(T);
                }
                if (string.IsNullOrEmpty(json))
                    return default(T);
                var jRoot = JObject.Parse(json);
                var jToken = jRoot[rootName];
                // A missing root name gives a null token and the call fails, ending in the wrapped
                // exception.
                var item = JsonConvert.DeserializeObject<T>(jToken.ToString());
                return item;
            }
            catch (Exception ex)
            {
                throw new Exception("{0}\r\njson:\r\n{1}".FormatWith(ex.Message, json), ex);
            }
        }

        public static string CleanJson(string json)
        {
            if (json.Length < 50 && json.Contains("null"))
            {
                return string.Empty;
            }

            // Short replies mentioning "error" are also emptied, but only in this method.
            if (json.Length < 50 && json.Contains("error"))
            {
                return string.Empty;
            }

            // The branches are tried in a fixed order and the first marker found wins, so a body
            // containing both {"venue": and {"user": is handled as a venue. This branch removes
            // the groups wrapper and the group/type pair and trims the closing brackets.
            if (json.Contains(",\"group\":null,\"type\":\"Me\""))
            {
                json = json.Replace("{\"groups\":[", string.Empty);
                json = json.Replace(",\"group\":null,\"type\":\"Me\"", string.Empty);
                json = json.Replace("}}]}]}", "}}]}");
            }
            else
            {
                if (json.Contains("{\"city\":"))
                {
                    json = json.Replace("{\"city\":", string.Empty);
                    // Worked case: {"city":{"id":1}} loses {"city": to give {"id":1}}, then the
                    // last '}' is removed, leaving {"id":1}.
                    json = json.Remove(json.LastIndexOf('}'), 1);
                }
                else
                {
                    if (json.Contains("{\"venue\":"))
                    {
                        json = json.Replace("{\"venue\":", string.Empty);
                        // Replace changes every occurrence of }}]}, nested ones included, not just
                        // the final one.
                        json = json.Replace("}}]}", "}}]");
                    }
                    else
                    {
                        if (json.Contains("{\"user\":"))
                        {
                            json = json.Replace("{\"user\":", string.Empty);
                            json = json.Remove(json.LastIndexOf('}'), 1);
                        }
                        else
                        {
                            if (json.Contains("{\"tip\":"))
                            {
                                json = json.Replace("{\"tip\":", string.Empty);
                                json = json.Remove(json.LastIndexOf('}'), 1);
                            }
                            else
                            {
                                if (json.Contains("{\"checkin\":"))
                                {
                                    json = json.Replace("{\"checkin\":", string.Empty);
                                    json = json.Remove(json.LastIndexOf('}'), 1);
                                }
                                else
                                {
                                    // Worked case: {"users":[{"id":1}]} loses {"users": to give
                                    // [{"id":1}]}, then }]} becomes }], leaving [{"id":1}].
                                    json = json.Replace("{\"cities\":", string.Empty);
                                    json = json.Replace("{\"users\":", string.Empty);
                                    json = json.Replace("{\"friends\":", string.Empty);
                                    json = json.Replace("{\"checkins\":", string.Empty);
                                    json = json.Replace("{\"groups\":[{\"type\":\"Nearby\",\"venues\":", string.Empty);
                                    json = json.Replace("}]}]}", "}]");
                                    json = json.Replace("}]}", "}]");
                                }
                            }
                        }
                    }
                }
            }
            return json;
        }

        public static JObject Parse(string response)
        {
            try
            {
                // A short body containing "null" returns null instead of a parsed object; response
                // must not be null.
                if (response.Length < 50 && response.Contains("null"))
                {
                    return null;
                }
                return JObject.Parse(response);
            }
            catch (Exception ex)
            {
                throw new Exception("{0}\r\njson:\r\n{1}".FormatWith(ex.Message, response), ex);
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            try
            {
                // Short bodies containing "null" give default(T), e.g. null for a class; json must
                // not be null.
                if (json.Length < 50 && json.Contains("null"))
                {
                    return default(T);
                }
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception ex)
            {
                throw new Exception("{0}\r\njson:\r\n{1}".FormatWith(ex.Message, json), ex);
            }
        }
    }
}
