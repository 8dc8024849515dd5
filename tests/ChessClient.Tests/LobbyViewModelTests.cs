using System.Reactive.Subjects;
using System.Threading;
using ChessCom;
using SlugChess.ViewModels;
using Xunit;

namespace ChessClient.Tests;

public class LobbyViewModelTests
{
    static UserData User(string name, int elo) => new UserData { Username = name, Elo = elo };

    [Fact]
    public void ShowsTheLobbyAsTheServerPushesItAndEmptiesItWhenClosed()
    {
        var states = new Subject<LobbyState>();
        var lobby = new LobbyViewModel(states, new CancellationTokenSource(), new MainWindowViewModel());
        states.OnNext(new LobbyState { HostedGameUpdate = new Lobby {
            Host = User("kb", 1500), Joiner = User("bob", 1400), Observers = { User("carol", 1300), User("dave", 1200) } } });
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
}
