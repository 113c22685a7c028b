/*
 * A base content control for pages that adds a ButtonsContainer property; the style key override
 * lets derived pages such as DetailsPage use the styles written for PackageToolPage.
 */
using Avalonia;
using Avalonia.Controls;

namespace Galvolia.PackageTools.UI.Views;

public class PackageToolPage : ContentControl
{
    public static readonly StyledProperty<Control?> ButtonsContainerProperty =
        AvaloniaProperty.Register<PackageToolPage, Control?>(nameof(ButtonsContainer));

    public Control? ButtonsContainer
    {
        get => GetValue(ButtonsContainerProperty);
        set => SetValue(ButtonsContainerProperty, value);
    }

    protected override Type StyleKeyOverride => typeof(PackageToolPage);
}
