extern alias stub;
using System;
using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using Xunit;

// The tests share the stand-in and Splat's screen, so they run one at a time, on the app's UI thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: AvaloniaTestApplication(typeof(ChessClient.Tests.StandIn))]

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

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<SlugChess.App>().UseReactiveUI().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
