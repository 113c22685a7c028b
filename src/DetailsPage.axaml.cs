/*
 * A page whose back button walks up the visual tree to the enclosing frame and steps it back to
 * the previous page; without a frame the click does nothing.
 */
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using FluentAvalonia.UI.Controls;

namespace Galvolia.PackageTools.UI.Views;

public partial class DetailsPage : PackageToolPage
{
    public DetailsPage()
    {
        InitializeComponent();
    }

    private void OnBackButtonClick(object? sender, RoutedEventArgs e)
    {
        this.FindAncestorOfType<FAFrame>()?.GoBack();
    }
}
