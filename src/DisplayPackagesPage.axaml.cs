using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;

using Galvolia.PackageTools.UI.ViewModels;

using FluentAvalonia.UI.Controls;
using FluentAvalonia.UI.Navigation;

namespace Galvolia.PackageTools.UI.Views;

public class DisplayPackagesPage : PackageToolPage
{
    public DisplayPackagesPage()
    {
        InitializeComponent();
        AddHandler(Frame.NavigatedToEvent, OnNavigatedTo, RoutingStrategies.Direct);
    }

    private void OnNavigatedTo(object? sender, NavigationEventArgs e)
    {
        if (e.Parameter is MainViewModel vm)
        {
            DataContext = vm;
        }
    }

    private void OnNextClick(object? sender, RoutedEventArgs e)
    {
        Frame? frame = this.FindAncestorOfType<Frame>();
        if (frame == null)
            return;
        if (frame.CanGoForward)
        {
            frame.GoForward();
        }
        else if (DataContext is MainViewModel vm)
        {
            object? newPage = vm.Next();
            frame.NavigateFromObject(newPage);
        }
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.3.9.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
