/*
 * Shared helpers that open the program's window on the headless platform and drive its pages. The
 * assembly attributes make this headless app the test application and run tests one at a time,
 * since they share HOME and the process list.
 */
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using FluentAvalonia.UI.Controls;
using FluentAvalonia.UI.Controls.Primitives;
using Galvolia.PackageTools.UI.Views;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(Galvolia.PackageTools.UI.Tests.Pages))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galvolia.PackageTools.UI.Tests;

/// <summary>The real App on the headless platform, its window opened as the program does.</summary>
public static class Pages
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());

    public static FAFrame Open(params string[] args)
    {
        var window = new MainWindow(args);
        window.Show();
        return (FAFrame)window.Content!;
    }

    public static IEnumerable<T> Shown<T>(FAFrame frame) => ((Control)frame.Content!).GetVisualDescendants().OfType<T>();

    public static Button BarButton(FAFrame frame) => Shown<FATaskDialogButtonHost>(frame).Single();

    public static void Click(Button button)
    {
        button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        // Runs queued dispatcher work so any navigation caused by the click has finished before
        // the caller checks.
        Dispatcher.UIThread.RunJobs();
    }

    public static async Task Until(Func<bool> condition)
    {
        // Polls every 50 ms for up to 200 tries, about ten seconds, then asserts the last reading.
        for (int i = 0; i < 200 && !condition(); i++)
            await Task.Delay(50);
        Assert.True(condition());
    }

    public static Process RunAs(string name)
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
        // The copy runs under the given name for 60 seconds, so looking processes up by that name
        // finds it.
        File.Copy("/bin/sleep", path);
        return Process.Start(path, "60");
    }
}
