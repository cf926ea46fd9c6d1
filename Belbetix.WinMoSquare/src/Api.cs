/*
 * Sends user credentials as an HTTP Basic header to the Foursquare user endpoint and keeps that
 * header in static state for later checks. Login builds and stores the header, then saves the
 * encoded credentials through Config only when the reply is 200. Test resends whatever header is
 * stored.
 */
namespace Belbetix.WinMoSquare
{
    using System;
    using System.Text;
    using Belbetix.Core;
    using Belbetix.WinMoSquare.Entities;
    using Belbetix.Core.Contracts;
    using Belbetix.Core.Extensions;

    public static class Api
    {
        static readonly Configuration Config;

        static Api()
        {
            Config = new Configuration();
            AuthorizationHeader = null;
        }

        static string AuthorizationHeader { get; set; }

        public static void Initialize()
        {
            MobileImplementation.Initialize();
        }

        public static bool Login(string username, string password)
        {
            var http = Factory.Resolve<IHttpRequest>();

            var encoding = new System.Text.UTF8Encoding();
            // Base64 of the UTF-8 bytes of "username:password"; for "a" and "b" this gives "YTpi".
            string encoded = System.Convert.ToBase64String(encoding.GetBytes("{0}:{1}".FormatWith(username, password)));

            // Set before the request, so a failed login still leaves this header in place for Test
            // to send.
            AuthorizationHeader = "Authorization: Basic " + encoded;

            var response = http.Get(@"http://api.playfoursquare.com/v1/user", AuthorizationHeader);

            if (response.Status != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            var settings = new AppSettings()
            {
                Credentials = encoded,
            };

            Config.Save(settings);

            return true;
        }

        public static bool Test()
        {
            var http = Factory.Resolve<IHttpRequest>();

            // Before any Login the stored header is null.
            var response = http.Get(@"http://api.playfoursquare.com/v1/user", AuthorizationHeader);

            if (response.Status != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            return true;
        }
    }
}
