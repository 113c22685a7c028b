using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.VisualTree;

using Galvolia.PackageTools.UI.ViewModels;

using FluentAvalonia.UI.Controls;
using FluentAvalonia.UI.Navigation;

namespace Galvolia.PackageTools.UI.Views;

public partial class DisplayPackagesPage : PackageToolPage
{
    public DisplayPackagesPage()
    {
        InitializeComponent();
        AddHandler(FAFrame.NavigatedToEvent, OnNavigatedTo, RoutingStrategies.Direct);
    }

    private void OnNavigatedTo(object? sender, FANavigationEventArgs e)
    {
        if (e.Parameter is MainViewModel vm)
        {
            DataContext = vm;
        }
    }

    private void OnNextClick(object? sender, RoutedEventArgs e)
    {
        FAFrame? frame = this.FindAncestorOfType<FAFrame>();
        if (frame == null)
            return;
        if (frame.CanGoForward)
        {
            frame.GoForward();
        }
        else if (DataContext is MainViewModel vm)
        {
            frame.NavigateFromObject(vm.Next());
        }
    }
}
