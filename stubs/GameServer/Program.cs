// Stand-in for the chess game server, which is not part of this client: it serves the client's
// calls on CHESS_SERVER (default http://localhost:5151).
using GameServer;

var app = GameServiceStandIn.Start(Environment.GetEnvironmentVariable("CHESS_SERVER") ?? "http://localhost:5151");
await app.WaitForShutdownAsync();
