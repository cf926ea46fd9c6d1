namespace Belbetix.WinMoSquare.Entities
{
    /// <summary>
    /// Score entry; points is kept as text, so parse it before doing arithmetic.
    /// </summary>
    public class Score
    {
        public string points { get; set; }
        public string icon { get; set; }
        public string message { get; set; }
    }
}

namespace Belbetix.WinMoSquare.Helpers
{
    public enum PingStatus
    {
        On,
        Off,
        GoodNight
    }

    public enum TipType
    {
        Tip,
        Todo
    }
}
