// Stand-in for the chess game server, which is not part of this client. It keeps its users and
// the one open lobby in memory; the other players of the lobby are commands that it is given.
using System.Collections.Concurrent;
using System.Text;
using System.Threading.Channels;
using ChessCom;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace GameServer;

public class GameServiceStandIn : GameService.GameServiceBase
{
    static readonly ConcurrentDictionary<string, RegisterRequest> Users = new();
    static readonly object Gate = new();
    // The open lobby and the events its host's stream is sent, or null while no lobby is open.
    static Lobby? open;
    static Channel<LobbyState>? events;

    // Serves the game service on the address, with HTTP/2 and no TLS, until the app is stopped.
    public static WebApplication Start(string address)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(address).ConfigureKestrel(kestrel =>
            kestrel.ConfigureEndpointDefaults(endpoint => endpoint.Protocols = HttpProtocols.Http2));
        builder.Services.AddGrpc();
        var app = builder.Build();
        app.MapGrpcService<GameServiceStandIn>();
        app.StartAsync().Wait();
        return app;
    }

    public override Task<RegisterResult> RegisterUser(RegisterRequest request, ServerCallContext context)
    {
        // The rule the register screen states: no '/', and less than 81 bytes.
        string? refusal = request.Username.Contains('/') ? "Username can't contain '/'"
            : Encoding.UTF8.GetByteCount(request.Username) >= 81 ? "Username must be less than 81 bytes"
            : !Users.TryAdd(request.Username, request) ? $"Username {request.Username} is taken"
            : null;
        return Task.FromResult(refusal == null
            ? new RegisterResult { Success = true, User = new UserData { Username = request.Username, Elo = 1500 } }
            : new RegisterResult { Message = refusal });
    }

    public override async Task CreateGame(Lobby request, IServerStreamWriter<LobbyState> responseStream, ServerCallContext context)
    {
        var channel = Channel.CreateUnbounded<LobbyState>();
        lock (Gate)
        {
            open = request;
            events = channel;
            channel.Writer.TryWrite(new LobbyState { HostedGameUpdate = request.Clone() });
        }
        try
        {
            await foreach (var state in channel.Reader.ReadAllAsync(context.CancellationToken))
            {
                await responseStream.WriteAsync(state);
            }
        }
        catch (OperationCanceledException)
        {
            // The host left.
        }
        lock (Gate)
        {
            if (events == channel)
            {
                open = null;
                events = null;
            }
        }
    }

    public override Task<Empty> StartGame(Empty request, ServerCallContext context)
    {
        lock (Gate)
        {
            if (open?.Joiner != null)
            {
                End(new LobbyState { MatchResult = new MatchResult { Rules = open.Rules } });
            }
        }
        return Task.FromResult(new Empty());
    }

    // Carries out one line: "join NAME ELO", "observe NAME ELO" or "close".
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        lock (Gate)
        {
            if (open == null || words.Length == 0)
            {
                return;
            }
            if (words[0] == "close")
            {
                End(new LobbyState { LobbyClosed = true });
                return;
            }
            if (words.Length != 3 || !int.TryParse(words[2], out int elo))
            {
                return;
            }
            var user = new UserData { Username = words[1], Elo = elo };
            if (words[0] == "join")
            {
                open.Joiner = user;
            }
            else if (words[0] == "observe")
            {
                open.Observers.Add(user);
            }
            events!.Writer.TryWrite(new LobbyState { HostedGameUpdate = open.Clone() });
        }
    }

    // Sends the lobby's last event and ends it.
    static void End(LobbyState last)
    {
        events!.Writer.TryWrite(last);
        events.Writer.Complete();
        open = null;
        events = null;
    }
}
