using System;
using ChessCom;
using Grpc.Net.Client;

namespace SlugChess.Services
{
    // The one client of the game server, at the address in CHESS_SERVER.
    public static class GameServer
    {
        public static GameService.GameServiceClient Client { get; } = new GameService.GameServiceClient(
            GrpcChannel.ForAddress(Environment.GetEnvironmentVariable("CHESS_SERVER") ?? "http://localhost:5151"));
    }
}
