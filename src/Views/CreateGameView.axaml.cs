/*
 * Code-behind for the game-creation control, loading its XAML in the constructor.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using ReactiveUI;

namespace SlugChess.Views;

public class CreateGameView : Avalonia.ReactiveUI.ReactiveUserControl<SlugChess.ViewModels.CreateGameViewModel>
{
    public CreateGameView()
    {
        AvaloniaXamlLoader.Load(this);

        // Activation block is empty, so nothing follows the view's lifetime.
        this.WhenActivated(disposables => { });
    }
}
