using ChessCom;
using ReactiveUI;
using Splat;

namespace SlugChess.ViewModels
{
    public class CreateGameViewModel : ViewModelBase, IRoutableViewModel
    {
        readonly UserData _user;
        public string UrlPathSegment => "/creategame";
        public IScreen HostScreen { get; }

        public CreateGameViewModel(UserData user, IScreen? screen = null)
        {
            // With no screen passed, the IScreen registered with Splat is used.
            HostScreen = screen ?? Locator.Current.GetService<IScreen>()!;
            _user = user;
        }
    }
}
