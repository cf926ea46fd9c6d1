/*
 * Four string fields; even StatusDate is text, not a DateTime.
 */
namespace Belbetix.WinMoSquare.Entities
{
    public class UserStatus
    {
        public string UserName { get; set; }

        public string ProfileImage { get; set; }
        
        public string Status { get; set; }

        public string StatusDate { get; set; }
    }
}
