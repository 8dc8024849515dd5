// Stand-in for the chess game server, which is not part of this client: it serves the client's
// calls on CHESS_SERVER (default http://localhost:5151), and takes the lobby's other players from
// standard input, a line each (see README.md).
using GameServer;

var app = GameServiceStandIn.Start(Environment.GetEnvironmentVariable("CHESS_SERVER") ?? "http://localhost:5151");
_ = Task.Run(() =>
{
    while (Console.ReadLine() is { } line)
    {
        GameServiceStandIn.Command(line);
    }
});
await app.WaitForShutdownAsync();
