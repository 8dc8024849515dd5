/*
 * Shows a started match. BootUpMatch turns the server's match result into the model that the
 * constructor takes, and the clock is built from that match's rules.
 */
using ReactiveUI;
using SlugChess.Models;
using Splat;

namespace SlugChess.ViewModels
{
    public class PlayViewModel : ViewModelBase, IRoutableViewModel
    {
        public string UrlPathSegment => "/play";
        public IScreen HostScreen { get; }
        public ChessClockViewModel ChessClock { get; }

        public PlayViewModel(MatchModel match, IScreen? screen = null)
        {
            HostScreen = screen ?? Locator.Current.GetService<IScreen>()!;
            // The clock starts running as soon as it is built.
            ChessClock = new ChessClockViewModel(match.Rules);
        }

        public static MatchModel BootUpMatch(ChessCom.MatchResult matchResult)
        {
            return new MatchModel(matchResult.Rules);
        }
    }
}
