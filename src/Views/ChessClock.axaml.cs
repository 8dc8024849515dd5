/*
 * Code-behind that loads the chess clock control's XAML markup and enables activation.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using ReactiveUI;

namespace SlugChess.Views;

public class ChessClock : Avalonia.ReactiveUI.ReactiveUserControl<SlugChess.ViewModels.ChessClockViewModel>
{
    public ChessClock()
    {
        InitializeComponent();

        // Nothing is registered yet; disposables added here end on deactivation.
        this.WhenActivated(disposables => { });
    }

    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
