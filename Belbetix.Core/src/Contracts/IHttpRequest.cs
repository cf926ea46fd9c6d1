/*
 * Defines GET and POST calls that return a body and status code, with headers passed as plain
 * strings.
 */
using System.Net;

namespace Belbetix.Core.Contracts
{
	public interface IHttpResponse
	{
		string Content { get; }
		HttpStatusCode Status { get; }
	}

	public interface IHttpRequest
	{
		IHttpResponse Get(string url, params string[] headers);
	    IHttpResponse Post(string url, string content, params string[] headers);
	}
}
