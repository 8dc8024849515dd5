/*
 * Code-behind for a ReactiveUI user control typed to RegisterUserViewModel, which loads its XAML
 * markup when constructed.
 */
using Avalonia.Controls;
using Avalonia.ReactiveUI;
using Avalonia.Markup.Xaml;
using ReactiveUI;
using SlugChess.ViewModels;

namespace SlugChess.Views
{
    public class RegisterUserView : ReactiveUserControl<RegisterUserViewModel>
    {
        public RegisterUserView()
        {
            // Loads the markup first, so the control's visual tree exists before activation hooks
            // are set up.
            InitializeComponent();
            this.WhenActivated(disposables => { });
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
