/*
 * Registers a new user with the game server and, on success, moves on to hosting a game.
 * RegisterUser first compares the two password fields locally and then awaits the server. A
 * refusal from the server or a failed call ends up in RegisterMessage. Success navigates to a
 * CreateGameViewModel for the returned user.
 */
using System;
using System.Reactive;
using ChessCom;
using Grpc.Core;
using ReactiveUI;
using SlugChess.Services;
using Splat;

namespace SlugChess.ViewModels
{
    public class RegisterUserViewModel : ViewModelBase, IRoutableViewModel
    {
        string _username = "";
        string _password = "";
        string _confPassword = "";
        string _registerMessage = "";
        public string UrlPathSegment => "/register";
        public IScreen HostScreen { get; }
        public ReactiveCommand<Unit, Unit> RegisterUser { get; }

        public string Username
        {
            get => _username;
            set => this.RaiseAndSetIfChanged(ref _username, value);
        }

        public string Password
        {
            get => _password;
            set => this.RaiseAndSetIfChanged(ref _password, value);
        }

        public string ConfPassword
        {
            get => _confPassword;
            set => this.RaiseAndSetIfChanged(ref _confPassword, value);
        }

        public string RegisterMessage
        {
            get => _registerMessage;
            set => this.RaiseAndSetIfChanged(ref _registerMessage, value);
        }

        public RegisterUserViewModel(IScreen? screen = null)
        {
            HostScreen = screen ?? Locator.Current.GetService<IScreen>()!;
            RegisterUser = ReactiveCommand.CreateFromTask(async () =>
            {
                // This check runs before any call, so a mismatch never reaches the server. The
                // comparison is ordinal and case-sensitive, so "secret" against "secreT" fails
                // here.
                if (Password != ConfPassword)
                {
                    RegisterMessage = "The passwords do not match";
                    return;
                }
                try
                {
                    var result = await GameServer.Client.RegisterUserAsync(
                        new RegisterRequest { Username = Username, Password = Password });
                    if (result.Success)
                    {
                        // The registered user goes on to host a game.
                        HostScreen.Router.Navigate.Execute(new CreateGameViewModel(result.User)).Subscribe();
                    }
                    else
                    {
                        // Shows the server's reason, such as "Username kb is taken" for a name
                        // that is already registered.
                        RegisterMessage = result.Message;
                    }
                }
                catch (RpcException e)
                {
                    // A failed call, such as to an unreachable server, shows its status detail
                    // instead of faulting the command.
                    RegisterMessage = e.Status.Detail;
                }
            });
        }
    }
}
