/*
 * Lets a registered user pick a time control and host a game. Running CreateGame builds the rules
 * from the two bound fields and opens the lobby stream on the server with a new cancellation
 * source. It then navigates to a LobbyViewModel that gets the stream, the source and a text of the
 * rules.
 */
using System;
using System.Reactive;
using System.Threading;
using ChessCom;
using ReactiveUI;
using SlugChess.Services;
using Splat;

namespace SlugChess.ViewModels
{
    public class CreateGameViewModel : ViewModelBase, IRoutableViewModel
    {
        readonly UserData _user;
        /// <summary>
        /// With these defaults the rules text reads "5 min + 3 sec/move".
        /// </summary>
        int _minutes = 5;
        int _secondsPerMove = 3;
        public string UrlPathSegment => "/creategame";
        public IScreen HostScreen { get; }
        public ReactiveCommand<Unit, Unit> CreateGame { get; }

        public int Minutes
        {
            get => _minutes;
            set => this.RaiseAndSetIfChanged(ref _minutes, value);
        }

        public int SecondsPerMove
        {
            get => _secondsPerMove;
            set => this.RaiseAndSetIfChanged(ref _secondsPerMove, value);
        }

        public CreateGameViewModel(UserData user, IScreen? screen = null)
        {
            HostScreen = screen ?? Locator.Current.GetService<IScreen>()!;
            _user = user;
            CreateGame = ReactiveCommand.Create(() =>
            {
                var rules = new MatchRules { Minutes = Minutes, SecondsPerMove = SecondsPerMove };
                // The lobby cancels the call when its host leaves.
                var cancellationTokenSource = new CancellationTokenSource();
                // The server call is made only when the lobby first subscribes, since
                // GameServer.CreateGame publishes the stream lazily.
                var lobbyState = GameServer.CreateGame(new Lobby { Host = _user, Rules = rules }, cancellationTokenSource.Token);
                HostScreen.Router.Navigate.Execute(new LobbyViewModel(lobbyState, cancellationTokenSource)
                {
                    MatchRulesText = $"{rules.Minutes} min + {rules.SecondsPerMove} sec/move"
                }).Subscribe();
            });
        }
    }
}
