/*
 * Sends GET and POST requests through the resolved IHttpRequest, optionally adds an HTTP Basic
 * header built from AppSettings, logs the exchange through an optional ILogger and turns failures
 * into FoursquareException. Both one-argument overloads use authentication. A null response is
 * returned as null without logging. The two methods check in a different order: Post logs only
 * successful replies, while Get logs every reply before checking for errors and accepts an error
 * body that comes with a 200.
 */
namespace Belbetix.WinMoSquare.Helpers
{
    using System;
    using System.Text;
    using Newtonsoft.Json;
    using Belbetix.Core;
    using Belbetix.WinMoSquare.Entities;
    using Belbetix.Core.Contracts;
    using Belbetix.Core.Extensions;
    using Newtonsoft.Json.Linq;

    public class HttpHelper
    {
        public static string Post(string url, string postData)
        {
            return Post(url, postData, true);
        }

        private static void Log(string message)
        {
            // Logging is optional: when no ILogger is resolved the message is dropped.
            var logger = Factory.Resolve<ILogger>();
            if (logger == null)
                return;

            logger.Debug(message);
        }

        public static string Post(string url, string postData, bool useAuthentication)
        {
            var sb = new StringBuilder();
            sb.AppendLine();

            sb.AppendLine("POST");

            sb.AppendLine(url);

            string authorization = null;
            if (useAuthentication)
            {
                // The log gets a masked header line, so the encoded credentials stay out of debug
                // output.
                sb.AppendLine("Authorization: Basic XXXXXXX");

                var username = AppSettings.Username;
                var password = AppSettings.Password;

                var encoding = new System.Text.UTF8Encoding();
                // Same encoding as Api.Login: Base64 of the UTF-8 "username:password".
                string encoded = System.Convert.ToBase64String(encoding.GetBytes("{0}:{1}".FormatWith(username, password)));

                authorization = "Authorization: Basic " + encoded;
            }

            var inst = Factory.Resolve<IHttpRequest>();
            var response = authorization == null ? inst.Post(url, postData) : inst.Post(url, postData, authorization);

            if (response == null)
                return null;

            // An error body fails even with a 200 status; for example, a 200 with {"error":"x"}
            // throws with the message "x".
            if (response.Status != System.Net.HttpStatusCode.OK || response.Content.StartsWith("{\"error\":"))
            {
                if (!response.Content.StartsWith("{\"error\":"))
                    throw new FoursquareException(response.Status == System.Net.HttpStatusCode.Unauthorized ? "Invalid Username/Password" : response.Status.ToString());

                var json = JObject.Parse(response.Content);
                var error = json["error"];

                throw new FoursquareException(error.Value<string>());
            }

            sb.AppendLine(response.Status.ToString());
            sb.AppendLine(response.Content);

            Log(sb.ToString());

            return response.Content;
        }

        public static string Get(string url)
        {
            return Get(url, true);
        }

        public static string Get(string url, bool useAuthentication)
        {
            var sb = new StringBuilder();
            sb.AppendLine();

            sb.AppendLine("GET");

            sb.AppendLine(url);

            string authorization = null;

            if (useAuthentication)
            {
                sb.AppendLine("Authorization: Basic XXXXXXX");

                var username = AppSettings.Username;
                var password = AppSettings.Password;

                var encoding = new System.Text.UTF8Encoding();
                string encoded = System.Convert.ToBase64String(encoding.GetBytes("{0}:{1}".FormatWith(username, password)));

                authorization = "Authorization: Basic " + encoded;
            }

            var inst = Factory.Resolve<IHttpRequest>();
            var response = authorization == null ? inst.Get(url) : inst.Get(url, authorization);

            if (response == null)
                return null;

            sb.AppendLine(response.Status.ToString());
            sb.AppendLine(response.Content);

            Log(sb.ToString());

            // Here an error body only counts with a non-200 status; a 200 carrying {"error":...}
            // is returned to the caller as content.
            if (response.Status != System.Net.HttpStatusCode.OK && response.Content.StartsWith("{\"error\":"))
            {
                var json = JObject.Parse(response.Content);
                var error = json["error"];

                throw new FoursquareException(error.Value<string>());
            }

            // Checked after the JSON error, so a 401 that has an error body reports the server's
            // message instead.
            if (response.Status == System.Net.HttpStatusCode.Unauthorized)
            {
                throw new FoursquareException("Invalid Username/Password");
            }

            if (response.Status != System.Net.HttpStatusCode.OK)
            {
                // Any other non-200 code throws with its enum name, for example
                // InternalServerError.
                throw new FoursquareException(response.Status.ToString());
            }

            return response.Content;
        }
    }
}
