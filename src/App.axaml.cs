/*
 * Starts the client: one MainWindowViewModel becomes both the IScreen that view models fetch from
 * Splat and the window's data context, and the assembly's views are registered so routing finds a
 * view for each view model.
 */
using System.Reflection;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using SlugChess.ViewModels;
using SlugChess.Views;
using Splat;

namespace SlugChess
{
    public class App : Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // The view models find the screen here when none is passed to them.
            var screen = new MainWindowViewModel();
            Locator.CurrentMutable.RegisterConstant<IScreen>(screen);
            Locator.CurrentMutable.RegisterViewsForViewModels(Assembly.GetExecutingAssembly());

            // Other lifetimes get no main window, but the screen is registered either way.
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = new MainWindow { DataContext = screen };
            }
            base.OnFrameworkInitializationCompleted();
        }
    }
}
