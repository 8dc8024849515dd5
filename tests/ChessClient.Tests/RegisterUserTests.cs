/*
 * Checks registration against the in-process server. A password mismatch is caught locally,
 * matching passwords register the user and open the create screen, and the same name is refused a
 * second time.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using ReactiveUI;
using SlugChess.ViewModels;
using Avalonia.Headless.XUnit;
using Xunit;

namespace ChessClient.Tests;

public class RegisterUserTests
{
    [AvaloniaFact]
    public async Task RegistersANewNameOnceWhenThePasswordsMatch()
    {
        StandIn.Run();
        var screen = new MainWindowViewModel();
        // MainWindowViewModel navigates to the register screen when it is constructed, so that
        // screen is current here.
        var register = (RegisterUserViewModel)screen.Router.GetCurrentViewModel()!;
        register.Username = "kb";
        register.Password = "secret";
        register.ConfPassword = "secreT";
        await register.RegisterUser.Execute();
        Assert.Equal("The passwords do not match", register.RegisterMessage);

        register.ConfPassword = "secret";
        await register.RegisterUser.Execute();
        Assert.IsType<CreateGameViewModel>(screen.Router.GetCurrentViewModel());

        var again = new RegisterUserViewModel(screen) { Username = "kb", Password = "x", ConfPassword = "x" };
        await again.RegisterUser.Execute();
        // The server keeps "kb" registered in memory, so the second attempt is refused.
        Assert.Equal("Username kb is taken", again.RegisterMessage);
    }
}
