/*
 * Builds the fixed-size main window around a navigation frame and opens it on a MainViewModel made
 * from the arguments, leaving the factory to choose the page.
 */
using Avalonia.Controls;
using FluentAvalonia.UI.Controls;
using Galvolia.PackageTools.UI.ViewModels;

namespace Galvolia.PackageTools.UI.Views;

public class MainWindow : Window
{
    public MainWindow(string[] args)
    {
        Title = "Galvolia PackageTools";
        Width = 600;
        Height = 500;
        var frame = new FAFrame { NavigationPageFactory = new NavigationPageFactory() };
        Content = frame;
        frame.NavigateFromObject(new MainViewModel(args));
    }
}
