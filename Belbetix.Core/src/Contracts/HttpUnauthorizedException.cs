/*
 * Declares an exception for unauthorized HTTP results; its three constructors only pass their
 * arguments to Exception.
 */
using System;

namespace Belbetix.Core.Contracts
{
    [Serializable()]
    public class HttpUnauthorizedException : Exception
    {
        public HttpUnauthorizedException() : base() { }
        public HttpUnauthorizedException(string message) : base(message) { }
        public HttpUnauthorizedException(string message, System.Exception inner) : base(message,inner) { }
    }
}
