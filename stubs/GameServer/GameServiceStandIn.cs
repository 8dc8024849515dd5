// Stand-in for the chess game server, which is not part of this client. It keeps its users in
// memory.
using System.Collections.Concurrent;
using System.Text;
using ChessCom;
using Grpc.Core;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace GameServer;

public class GameServiceStandIn : GameService.GameServiceBase
{
    static readonly ConcurrentDictionary<string, RegisterRequest> Users = new();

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
}
