using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using Avalonia.Markup.Xaml;
using SlugChess.ViewModels;

namespace SlugChess.Views;

public class MainWindow : Window
{
    public MainWindow()
    {
        AvaloniaXamlLoader.Load(this);

        // Notifications sent by the view models show in this window.
        MainWindowViewModel.NotificationManager = new WindowNotificationManager(this);
    }
}
