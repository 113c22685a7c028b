/*
 * Checks the opening page: its rows for the requested changes, and how the process check gates the
 * Start button.
 */
using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Galvolia.PackageTools.UI.ViewModels;
using Galvolia.PackageTools.UI.Views;
using Xunit;

namespace Galvolia.PackageTools.UI.Tests;

public class DisplayPackagesPageTests
{
    [AvaloniaFact]
    public async Task Window_opens_on_the_changes_with_a_row_each_then_enables_Start()
    {
        // Each ListBox's text blocks, joined by spaces, must read name then version, one list per
        // change.
        var frame = Pages.Open("--install", "A@1.0.0", "--update", "B@2.0.0", "--uninstall", "C@1.0.0");
        Assert.IsType<MainViewModel>(Assert.IsType<DisplayPackagesPage>(frame.Content).DataContext);
        Assert.Equal(["A 1.0.0", "B 2.0.0", "C 1.0.0"], Pages.Shown<ListBox>(frame)
            .Select(list => string.Join(" ", list.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text))));
        await Pages.Until(() => Pages.BarButton(frame).IsEnabled);
    }

    [AvaloniaFact]
    public async Task Start_waits_until_Galvolia_exits()
    {
        using Process galvolia = Pages.RunAs("Galvolia");
        // A sleep copy named Galvolia is running, so the check waits for it and Start is disabled
        // straight after opening.
        var frame = Pages.Open();
        var vm = (MainViewModel)((Control)frame.Content!).DataContext!;
        Assert.True(vm.WaitingForTermination.Value && !Pages.BarButton(frame).IsEnabled);
        galvolia.Kill();
        await Pages.Until(() => !vm.WaitingForTermination.Value && Pages.BarButton(frame).IsEnabled);
    }

    [AvaloniaFact]
    public async Task Start_stays_disabled_while_another_package_tool_runs()
    {
        using Process other = Pages.RunAs(Process.GetCurrentProcess().ProcessName);
        var frame = Pages.Open();
        // A copy running under this test process's name makes the check stop early, leaving IsBusy
        // set.
        await Pages.Until(() => ((MainViewModel)((Control)frame.Content!).DataContext!).OtherInstancesRunning.Value);
        Assert.False(Pages.BarButton(frame).IsEnabled);
        // Killed and awaited so it cannot count as another instance in later tests.
        other.Kill();
        other.WaitForExit();
    }
}
