/*
 * Exception type that HttpHelper raises for failed requests, with the three standard constructors
 * that pass their arguments on to Exception.
 */
namespace Belbetix.WinMoSquare.Helpers
{
    using System;

    [Serializable]
    public class FoursquareException : Exception
    {
        public FoursquareException()
            : base()
        {
        }

        public FoursquareException(string message)
            : base(message)
        {
        }

        public FoursquareException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
