/*
 * Holds a status and a message; only a Status of 1 counts as Successful, so 0 or any other value
 * fails.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class Response
    {
        public int Status { get; set; }

        public string Message { get; set; }

        public bool Successful
        {
            get { return Status == 1; }
        }
    }
}
