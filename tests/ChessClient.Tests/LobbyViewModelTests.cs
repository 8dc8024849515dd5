/*
 * Tests the lobby screen through its view model, fed either from a Subject or from the in-process
 * game server. They check that bound fields change on the UI thread and that host, opponent and
 * observers follow each update and are emptied on close. They also check that leaving stops server
 * updates, that a match result replaces the lobby with the play screen, and that the clock counts
 * down and stops at zero.
 */
extern alias stub;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using ChessCom;
using Avalonia.Threading;
using ReactiveUI;
using SlugChess.ViewModels;
using Splat;
using Avalonia.Headless.XUnit;
using Xunit;

namespace ChessClient.Tests;

public class LobbyViewModelTests
{
    static UserData User(string name, int elo) => new UserData { Username = name, Elo = elo };

    [AvaloniaFact]
    public async Task ShowsTheLobbyAsTheServerPushesItAndEmptiesItWhenClosed()
    {
        var states = new Subject<LobbyState>();
        var lobby = new LobbyViewModel(states, new CancellationTokenSource(), new MainWindowViewModel());
        var offUiThread = false;
        lobby.PropertyChanged += (_, _) => offUiThread |= !Dispatcher.UIThread.CheckAccess();
        // The stream may push from another thread; the bound fields change on the UI thread.
        await Task.Run(() => states.OnNext(new LobbyState { HostedGameUpdate = new Lobby {
            Host = User("kb", 1500), Joiner = User("bob", 1400), Observers = { User("carol", 1300), User("dave", 1200) } } }));
        // The push ran on a pool thread, so the changes it posted to the UI thread are run here,
        // before the asserts.
        Dispatcher.UIThread.RunJobs();
        Assert.False(offUiThread);
        Assert.Equal("kb(1500)", lobby.HostName);
        Assert.Equal("bob(1400)", lobby.OppenentName);
        Assert.Equal(new[] { "carol", "dave" }, lobby.Observers.ConvertAll(o => o.Username));

        // An update without a host keeps the host's text.
        states.OnNext(new LobbyState { HostedGameUpdate = new Lobby { Joiner = User("eve", 1600) } });
        Assert.Equal("kb(1500)", lobby.HostName);
        Assert.Equal("eve(1600)", lobby.OppenentName);

        lobby.MatchRulesText = "5 min + 3 sec/move";
        states.OnNext(new LobbyState { LobbyClosed = true });
        Assert.Equal("", lobby.HostName);
        Assert.Equal("", lobby.OppenentName);
        Assert.Equal("", lobby.MatchRulesText);
        Assert.Empty(lobby.Observers);
    }

    [AvaloniaFact]
    public async Task HostsAGameThatOthersJoinAndLeavesIt()
    {
        // Touching StandIn runs its static constructor once, setting CHESS_SERVER and starting the
        // server. This must happen before GameServer is first used, because its client reads the
        // address only once.
        StandIn.Run();
        var screen = new MainWindowViewModel();
        // As the app does, for the view models made without a screen.
        Locator.CurrentMutable.RegisterConstant<IScreen>(screen);
        var create = new CreateGameViewModel(User("kb", 1500), screen) { Minutes = 5, SecondsPerMove = 3 };
        screen.Router.Navigate.Execute(create).Subscribe();
        await create.CreateGame.Execute();
        var lobby = (LobbyViewModel)screen.Router.GetCurrentViewModel()!;
        Assert.Equal("5 min + 3 sec/move", lobby.MatchRulesText);
        // Server states arrive asynchronously, so Until polls for them.
        await Until(() => lobby.HostName == "kb(1500)");

        // The server sets the joiner and pushes the whole lobby again on the host's stream.
        stub::GameServer.GameServiceStandIn.Command("join bob 1400");
        await Until(() => lobby.OppenentName == "bob(1400)");

        await lobby.LeaveGame.Execute();
        Assert.Same(create, screen.Router.GetCurrentViewModel());
        // With the call cancelled, the lobby hears no more of the server.
        stub::GameServer.GameServiceStandIn.Command("join carol 1300");
        // This gives any late push time to arrive; the opponent still being bob shows that none
        // did.
        await Task.Delay(300);
        Assert.Equal("bob(1400)", lobby.OppenentName);
    }

    [AvaloniaFact]
    public async Task AStartedMatchOpensThePlayScreenInPlaceOfTheLobby()
    {
        var screen = new MainWindowViewModel();
        Locator.CurrentMutable.RegisterConstant<IScreen>(screen);
        var states = new Subject<LobbyState>();
        var lobby = new LobbyViewModel(states, new CancellationTokenSource(), screen);
        screen.Router.Navigate.Execute(lobby).Subscribe();
        lobby.Activator.Activate();
        states.OnNext(new LobbyState { MatchResult = new MatchResult { Rules = new MatchRules { Minutes = 5, SecondsPerMove = 3 } } });
        Dispatcher.UIThread.RunJobs();

        var play = Assert.IsType<PlayViewModel>(screen.Router.GetCurrentViewModel());
        // The play screen replaces the lobby instead of stacking on it.
        Assert.DoesNotContain(lobby, screen.Router.NavigationStack);
        var clock = play.ChessClock;
        Assert.Equal(new[] { "05:00", "05:00", "+3s", "+3s" },
            new[] { clock.WhiteTimeLeftString, clock.BlackTimeLeftString, clock.WhiteSecPerMove, clock.BlackSecPerMove });
        // White, to move, runs; Black waits. The wait is on the UI thread's timers, as the clock's
        // ticks are, so a thread pool still starting up can't make it late.
        await Observable.Timer(TimeSpan.FromMilliseconds(1500), RxApp.MainThreadScheduler);
        // After 1.5 s the interval has ticked once. Tick 0 gives 300 − 1 = 299 s, which shows as
        // 04:59.
        Assert.Equal("04:59", clock.WhiteTimeLeftString);
        Assert.Equal("05:00", clock.BlackTimeLeftString);
    }

    [AvaloniaFact]
    public async Task TheClockStopsAtZero()
    {
        // With 0 minutes, the first tick gives −1 s, which TakeWhile rejects. The clock therefore
        // keeps its initial 00:00.
        var clock = new ChessClockViewModel(new MatchRules { Minutes = 0 });
        await Task.Delay(1500);
        Assert.Equal("00:00", clock.WhiteTimeLeftString);
    }

    static async Task Until(Func<bool> condition)
    {
        // Gives up after about 5 s, and the final assert makes a condition that is never met fail
        // the test.
        for (int i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(50);
        }
        Assert.True(condition());
    }
}
