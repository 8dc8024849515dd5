/*
 * Lobby screen view that loads its XAML layout when constructed and registers an empty ReactiveUI
 * activation block.
 */
using System.Reactive;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using ReactiveUI;
using SlugChess.ViewModels;
using Splat;

namespace SlugChess.Views;

public class LobbyView : ReactiveUserControl<LobbyViewModel>
{
    public LobbyView()
    {
        InitializeComponent();

        // The activation block adds nothing, so no subscriptions are tied to this view's lifetime.
        this.WhenActivated(disposables => {});
    }

    void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
