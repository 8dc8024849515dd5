using System;
using System.Reactive.Linq;
using System.Threading;
using ChessCom;
using Grpc.Core;
using Grpc.Net.Client;

namespace SlugChess.Services
{
    // The one client of the game server, at the address in CHESS_SERVER.
    public static class GameServer
    {
        public static GameService.GameServiceClient Client { get; } = new GameService.GameServiceClient(
            GrpcChannel.ForAddress(Environment.GetEnvironmentVariable("CHESS_SERVER") ?? "http://localhost:5151"));

        // Hosts the lobby. Its states are shared by all subscribers from the first subscription on,
        // which makes the call; they end without an error when the call is cancelled, ended by the
        // server or can't reach it.
        public static IObservable<LobbyState> CreateGame(Lobby lobby, CancellationToken cancellationToken)
        {
            return Observable.Create<LobbyState>(async observer =>
            {
                using var call = Client.CreateGame(lobby, cancellationToken: cancellationToken);
                try
                {
                    await foreach (var state in call.ResponseStream.ReadAllAsync())
                    {
                        observer.OnNext(state);
                    }
                }
                catch (RpcException)
                {
                }
                observer.OnCompleted();
            }).Publish().AutoConnect();
        }
    }
}
