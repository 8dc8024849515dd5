using System;
using System.Reactive.Linq;
using ChessCom;
using ReactiveUI;

namespace SlugChess.ViewModels
{
    public class ChessClockViewModel : ViewModelBase
    {
        string _whiteTimeLeftString;
        public string BlackTimeLeftString { get; }
        public string WhiteSecPerMove { get; }
        public string BlackSecPerMove { get; }

        public string WhiteTimeLeftString
        {
            get => _whiteTimeLeftString;
            set => this.RaiseAndSetIfChanged(ref _whiteTimeLeftString, value);
        }

        public ChessClockViewModel(MatchRules rules)
        {
            var timeLeft = TimeSpan.FromMinutes(rules.Minutes);
            _whiteTimeLeftString = BlackTimeLeftString = Format(timeLeft);
            WhiteSecPerMove = BlackSecPerMove = $"+{rules.SecondsPerMove}s";

            // The clock runs for the side to move, White at the start, until its time is up. Moves,
            // which would hand the turn over, are outside this program.
            Observable.Interval(TimeSpan.FromSeconds(1), RxApp.MainThreadScheduler)
                .Select(tick => timeLeft - TimeSpan.FromSeconds(tick + 1))
                .TakeWhile(left => left >= TimeSpan.Zero)
                .Subscribe(left => WhiteTimeLeftString = Format(left));
        }

        static string Format(TimeSpan timeLeft) => $"{(int)timeLeft.TotalMinutes:00}:{timeLeft.Seconds:00}";
    }
}
