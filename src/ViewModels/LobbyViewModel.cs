/*
 * Presents a game lobby from a stream of lobby-state events and moves the user on when a match
 * starts. A permanent subscription set up in the constructor copies host, opponent and observer
 * details from HostedGameUpdate events into bindable properties, and blanks them when a
 * LobbyClosed event arrives. While the view is active, a second subscription waits for a
 * MatchResult and swaps the lobby for a play view. LeaveGame cancels the token source handed in by
 * the caller and routes back, while StartGame only sends a request to the server.
 */
using ChessCom;
using ReactiveUI;
using SlugChess.Models;
using Splat;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading;
using Avalonia.Threading;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Google.Protobuf.WellKnownTypes;
using SlugChess.Services;

namespace SlugChess.ViewModels
{
    public class LobbyViewModel : ViewModelBase, IRoutableViewModel, IActivatableViewModel
    {
        ChessCom.UserData _observerSelected;
        string _hostName = "";
        string _oppenentName = "";
        List<ChessCom.UserData> _observers = new List<ChessCom.UserData>();
        string _observersText = "";
        string _matchRulesText = "";
        IObservable<ChessCom.LobbyState> _lobbyState;
        /// <summary>
        /// Supplied by the caller along with the stream; this class only cancels it, in LeaveGame,
        /// and never disposes it.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;
        public string UrlPathSegment => "/lobby";
        public IScreen HostScreen { get; }
        public ReactiveUI.ViewModelActivator Activator { get; }
        public ReactiveCommand<Unit, Unit> LeaveGame { get; }
        public ReactiveCommand<Unit, Unit> StartGame { get; }

        public string HostName
        {
            get
            {
                return _hostName;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _hostName, value);
            }
        }
        public string OppenentName
        {
            get
            {
                return _oppenentName;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _oppenentName, value);
            }
        }

        public ChessCom.UserData ObserverSelected
        {
            get
            {
                return _observerSelected;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _observerSelected, value);
            }
        }

        public List<ChessCom.UserData> Observers
        {
            get
            {
                return _observers;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _observers, value);
            }
        }

        public string ObserversText
        {
            get
            {
                return _observersText;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _observersText, value);
            }
        }

        public string MatchRulesText
        {
            get
            {
                return _matchRulesText;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _matchRulesText, value);
            }
        }

        public LobbyViewModel(IObservable<ChessCom.LobbyState> obsLobbyState, CancellationTokenSource cancellationTokenSource, IScreen? screen = null)
        {
            // With no screen passed in, the IScreen registered in the Splat locator is used, so
            // navigation runs through the app's shared router.
            HostScreen = screen ?? Locator.Current.GetService<IScreen>();
            Activator = new ReactiveUI.ViewModelActivator();
            _lobbyState = obsLobbyState;
            _cancellationTokenSource = cancellationTokenSource;
            LeaveGame = ReactiveCommand.Create(() =>
            {
                // Cancelling the call ends the lobby stream.
                _cancellationTokenSource.Cancel();
                HostScreen.Router.NavigateBack.Execute().Subscribe();
            });
            // Sends an empty start request and nothing more; moving to the play view is driven
            // only by a MatchResult event on the lobby stream, not by this command.
            StartGame = ReactiveCommand.CreateFromTask(async () =>
            {
                await GameServer.Client.StartGameAsync(new Empty());
            });


            // This subscription is made once for the life of the view model and its result is not
            // kept, so lobby fields keep updating whether or not the view is active. The stream can
            // push from another thread, so the bound fields are set on the UI thread.
            _lobbyState.ObserveOn(RxApp.MainThreadScheduler).Subscribe(x =>
            {
                switch (x.EventCase)
                {
                    case ChessCom.LobbyState.EventOneofCase.HostedGameUpdate:
                        var state = x.HostedGameUpdate;
                        // Each part is copied only when present, so an update with no Joiner
                        // leaves the previous opponent name on screen rather than clearing it.
                        if (state.Host != null)
                        {
                            // For a host with username "user1" and Elo 1500 this shows
                            // "user1(1500)".
                            HostName = $"{state.Host.Username}({state.Host.Elo})";
                        }
                        if (state.Joiner != null)
                        {
                            OppenentName = $"{state.Joiner.Username}({state.Joiner.Elo})";
                        }
                        if (state.Observers != null)
                        {
                            // A new list is built so RaiseAndSetIfChanged sees a different
                            // reference and notifies the view; adding to the existing list would
                            // raise no change.
                            Observers = new(state.Observers);
                        }
                        break;
                    // Besides showing a notification, this resets every display field to empty,
                    // though the view model stays on the lobby route.
                    case ChessCom.LobbyState.EventOneofCase.LobbyClosed:
                        MainWindowViewModel.SendNotification("Game Lobby closed");
                        HostName = "";
                        OppenentName = "";
                        Observers = new();
                        MatchRulesText = "";
                        break;
                }

            });
            // Runs on every activation, and the subscription made inside is disposed on
            // deactivation, so MatchResult is acted on only while the lobby view is shown.
            this.WhenActivated(disposables =>
            {
                // Handle activation for the view model.
                HandleActivation();
                // This subscription has no ObserveOn, so the navigation work below is posted to
                // the UI thread explicitly through the Avalonia dispatcher.
                _lobbyState.Subscribe(x =>
                {
                    switch (x.EventCase)
                    {
                        case ChessCom.LobbyState.EventOneofCase.MatchResult:
                            Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                // Going back first takes the lobby off the navigation stack, so
                                // the play view is pushed onto the screen that came before the
                                // lobby.
                                HostScreen.Router.NavigateBack.Execute().Subscribe();

                                // Builds the match model from the result before the play view that
                                // hosts it is created.
                                MatchModel match = PlayViewModel.BootUpMatch(x.MatchResult);
                                HostScreen.Router.Navigate.Execute(new PlayViewModel(match)).Subscribe();
                            }, DispatcherPriority.Normal);
                            break;
                    }
                }).DisposeWith(disposables);
                // Handle deactivation for the view model.
                Disposable
                    .Create(() => HandleDeactivation())
                    .DisposeWith(disposables);
            });
        }
        /// <summary>
        /// Empty hook called at the start of each activation.
        /// </summary>
        void HandleActivation()
        {
            // Perform any actions on activation.
        }

        /// <summary>
        /// Empty hook run when the activation's disposables are disposed.
        /// </summary>
        void HandleDeactivation()
        {
            // Perform any actions on deactivation.
        }
    }
}
