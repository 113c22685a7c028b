/*
 * Binds the page to a result view model passed in through frame navigation. It lets the user close
 * the hosting window or open an item's details by navigating the enclosing frame to the clicked
 * element's data context.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using Galvolia.PackageTools.UI.ViewModels;
using FluentAvalonia.UI.Controls;
using FluentAvalonia.UI.Navigation;

namespace Galvolia.PackageTools.UI.Views;

public partial class ResultPage : PackageToolPage
{
    public ResultPage()
    {
        InitializeComponent();
        // With direct routing, the handler runs only when the navigation event is raised on this
        // page itself.
        AddHandler(FAFrame.NavigatedToEvent, OnNavigatedTo, RoutingStrategies.Direct);
    }

    private void OnNavigatedTo(object? sender, FANavigationEventArgs e)
    {
        // Any other parameter type leaves the current DataContext unchanged.
        if (e.Parameter is ResultViewModel viewModel)
        {
            DataContext = viewModel;
        }
    }

    private void OnBackButtonClick(object? sender, RoutedEventArgs e)
    {
    }

    private void OnCloseButtonClick(object? sender, RoutedEventArgs e)
    {
        // If no ancestor window exists, nothing happens.
        this.FindAncestorOfType<Window>()?.Close();
    }

    private void ShowDetailsClick(object? sender, RoutedEventArgs e)
    {
        // Without an enclosing frame, the click is ignored.
        if(this.FindAncestorOfType<FAFrame>() is not { } frame)
            return;

        // Senders whose data context is neither view model type cause no navigation.
        if(sender is StyledElement { DataContext: ActionViewModel vm})
        {
            frame.NavigateFromObject(vm);
        }
        else if(sender is StyledElement { DataContext: CleanViewModel cleanVm})
        {
            frame.NavigateFromObject(cleanVm);
        }
    }
}
