/*
 * Turns the object a frame navigates to into a page: each known view model type gets its own page,
 * anything else gets a DetailsPage, and the object becomes the page's DataContext.
 */
using Avalonia.Controls;
using FluentAvalonia.UI.Controls;
using Galvolia.PackageTools.UI.ViewModels;

namespace Galvolia.PackageTools.UI.Views;

public class NavigationPageFactory : IFANavigationPageFactory
{
    public Control? GetPage(Type srcType) => null;

    public Control GetPageFromObject(object target)
    {
        Control page = target switch
        {
            MainViewModel => new DisplayPackagesPage(),
            ResultViewModel => new ResultPage(),
            _ => new DetailsPage(),
        };
        page.DataContext = target;
        return page;
    }
}
