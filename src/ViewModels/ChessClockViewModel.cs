namespace SlugChess.ViewModels
{
    public class ChessClockViewModel : ViewModelBase
    {
        public string WhiteTimeLeftString { get; } = "";
        public string BlackTimeLeftString { get; } = "";
        public string WhiteSecPerMove { get; } = "";
        public string BlackSecPerMove { get; } = "";
    }
}
