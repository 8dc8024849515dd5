/*
 * View for PlayViewModel, which routing finds through the view registration in App.
 */
using Avalonia.Markup.Xaml;

namespace SlugChess.Views;

public class PlayView : Avalonia.ReactiveUI.ReactiveUserControl<SlugChess.ViewModels.PlayViewModel>
{
    public PlayView()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
