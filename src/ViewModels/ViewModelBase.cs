/*
 * Common base of the view models, giving them ReactiveObject's change notification.
 */
using ReactiveUI;

namespace SlugChess.ViewModels
{
    public class ViewModelBase : ReactiveObject
    {
    }
}
