extern alias stub;
using System;

namespace ChessClient.Tests;

// The game server's stand-in, run once in the tests' process, with the client pointed at it.
static class StandIn
{
    const string Address = "http://localhost:5152";

    static StandIn()
    {
        Environment.SetEnvironmentVariable("CHESS_SERVER", Address);
        stub::GameServer.GameServiceStandIn.Start(Address);
    }

    public static void Run()
    {
    }
}
