/*
 * Sends GET and POST requests through HttpWebRequest and turns request failures into a returned
 * HttpResponse rather than an exception. GetHttpWebResponse unwraps HTTP error replies, so their
 * status and body come back like a success. Failures with no HTTP reply become status
 * ExpectationFailed with empty content. Exceptions caught here are logged through the ILogger
 * resolved from Factory.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace Belbetix.Core
{
	public class HttpResponse : Contracts.IHttpResponse
	{
		#region IHttpResponse Members
		public string Content { get; internal set; }
		public HttpStatusCode Status { get; internal set; }
		#endregion
	}

	public class HttpRequest : Contracts.IHttpRequest
	{
		#region IHttpRequest Members

		public Contracts.IHttpResponse Get(string url, params string[] headers)
		{
			// Starts as OK with empty content; these values change only when a reply arrives or
			// the request fails.
			var result = new HttpResponse { Content = String.Empty, Status = HttpStatusCode.OK };
			try
			{
				var req = (HttpWebRequest)WebRequest.Create(url);
				foreach (var header in headers)
				{
					// Each string goes to WebHeaderCollection.Add(string), which expects the
					// "Name: value" form; an entry without a colon throws, and the request then
					// ends as ExpectationFailed.
					if (!String.IsNullOrEmpty(header))
						req.Headers.Add(header);
				}

				req.Method = "GET";

				// when request fails, still returns output.
				using (var webResponse = GetHttpWebResponse(req))
				{
                    // Null means the request failed without any HTTP reply, such as a connection
                    // error, so there is no status to report.
                    if (webResponse != null)
                    {
                        result.Status = webResponse.StatusCode;
                        using (var stream = webResponse.GetResponseStream())
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                result.Content = reader.ReadToEnd();
                                reader.Close();
                                stream.Close();
                            }
                        }
                    }
                    else
                    {
                        result.Content = String.Empty;
                        result.Status = HttpStatusCode.ExpectationFailed;
                    }
				}
			}
			catch (Exception e)
			{
                result.Content = String.Empty;
                result.Status = HttpStatusCode.ExpectationFailed;

				// Resolve throws if no ILogger is registered, and that exception leaves Get; the
				// null check covers only an activator that returned null.
				var log = Factory.Resolve<Contracts.ILogger>();
				if (log != null)
					log.Error(String.Format("HttpRequest.Get({0}) failed", url), e);
			}

			return result;
		}

		public Contracts.IHttpResponse Post(string url, string content, params string[] headers)
		{
			var result = new HttpResponse { Content = String.Empty, Status = HttpStatusCode.OK };
			try
			{
				var req = WebRequest.Create(url);
				foreach (var header in headers)
				{
					if (!String.IsNullOrEmpty(header))
						req.Headers.Add(header);
				}

				req.Method = "POST";
				// The body is sent as UTF-8, and ContentLength counts bytes, not characters:
				// "a=1&b=é" is 7 characters but 8 bytes.
				var data = Encoding.UTF8.GetBytes(content);
				req.ContentType = "application/x-www-form-urlencoded";
				// ContentLength must be set before GetRequestStream is called.
				req.ContentLength = data.Length;
				using (var stream = req.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
					stream.Close();

					// when request fails, still returns output.
					using (var webResponse = GetHttpWebResponse(req))
					{
                        if (webResponse != null)
                        {
                            result.Status = webResponse.StatusCode;
                            using (var responseStream = webResponse.GetResponseStream())
                            {
                                using (var reader = new StreamReader(responseStream))
                                {
                                    result.Content = reader.ReadToEnd();
                                    reader.Close();
                                }
                                responseStream.Close();
                            }                                                
                        }
                        else
                        {
                            result.Content = String.Empty;
                            result.Status = HttpStatusCode.ExpectationFailed;
                        }
					}
				}
			}
			catch (Exception e)
			{
                result.Content = String.Empty;
                result.Status = HttpStatusCode.ExpectationFailed;

				// Logs the same way as Get and also needs a registered ILogger.
				var log = Factory.Resolve<Contracts.ILogger>();
				if (log != null)
					log.Error(String.Format("HttpRequest.Post({0}) failed", url), e);
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Returns the reply even for HTTP error statuses: a WebException that carries a 404 reply
		/// yields that HttpWebResponse, and one with a null Response yields null. Other exception
		/// types reach the caller's catch.
		/// </summary>
		private static HttpWebResponse GetHttpWebResponse(WebRequest request)
		{
			try {
				return (HttpWebResponse)request.GetResponse();
			}
			catch (WebException ex) {
				return ex.Response as HttpWebResponse;
			}
		}
	}
}
