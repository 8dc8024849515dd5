using System;
using Avalonia.Controls.Notifications;
using Avalonia.Threading;
using ReactiveUI;

namespace SlugChess.ViewModels
{
    public class MainWindowViewModel : ViewModelBase, IScreen
    {
        // Set by the main window; null while no window is open, as in tests.
        public static WindowNotificationManager? NotificationManager { get; set; }

        public RoutingState Router { get; } = new RoutingState();

        public MainWindowViewModel()
        {
            Router.Navigate.Execute(new RegisterUserViewModel(this)).Subscribe();
        }

        public static void SendNotification(string message)
        {
            // Callers may be on the lobby stream's thread, so the window is reached on the UI thread.
            if (NotificationManager is { } manager)
            {
                Dispatcher.UIThread.Post(() => manager.Show(new Notification("Chess", message)));
            }
        }
    }
}
