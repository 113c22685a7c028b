/*
 * Runs the changes end to end against a throwaway home folder, then checks the files left on disk
 * and what the pages show. Each test gets a new instance, so the constructor gives each test its
 * own home with a cache holding A.1.0.0.nupkg.
 */
using System.IO.Compression;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using FluentAvalonia.UI.Controls;
using Galvolia.PackageTools.UI.Resources;
using Galvolia.PackageTools.UI.ViewModels;
using Galvolia.PackageTools.UI.Views;
using Xunit;

namespace Galvolia.PackageTools.UI.Tests;

public class ResultPageTests
{
    private readonly string _home = Directory.CreateTempSubdirectory().FullName;

    public ResultPageTests()
    {
        // UserProfile resolves from HOME here, so the root used by Next lands under the temp
        // folder.
        Environment.SetEnvironmentVariable("HOME", _home);
        Directory.CreateDirectory(Path("cache"));
        Package("A.1.0.0");
    }

    [AvaloniaFact]
    public async Task Start_applies_the_changes_and_each_row_shows_its_details_then_Close_closes()
    {
        Package("B.2.0.0");
        // B's old version and C's installed version exist so the update and uninstall have folders
        // to act on.
        Directory.CreateDirectory(Path("packages/B/1.0.0"));
        Directory.CreateDirectory(Path("packages/C/1.0.0"));
        var frame = Pages.Open("--install", "A@1.0.0", "--update", "B@2.0.0", "--uninstall", "C@1.0.0");
        ResultViewModel result = await Start(frame);

        Assert.All(result.InstallItems.Concat(result.UpdateItems).Concat(result.UninstallItems), a => Assert.True(a.Succeeded.Value));
        // Updating to 2.0.0 must leave only that version of B.
        Assert.Equal([Path("packages/B/2.0.0")], Directory.GetDirectories(Path("packages/B")));
        Assert.False(Directory.Exists(Path("packages/C/1.0.0")));

        // Opening a row's details, going back, then pressing the result page's button closes the
        // window.
        Pages.Click(Pages.Shown<Button>(frame).First(b => Strings.ShowDetails.Equals(b.Content)));
        Assert.IsType<DetailsPage>(frame.Content);
        Assert.Contains(Path("packages/A/1.0.0/lib/a.txt"), Pages.Shown<SelectableTextBlock>(frame).Single().Text);
        Pages.Click(Pages.BarButton(frame));
        Assert.IsType<ResultPage>(frame.Content);
        Pages.Click(Pages.BarButton(frame));
        Assert.False(TopLevel.GetTopLevel(frame)!.IsVisible);
    }

    [AvaloniaFact]
    public async Task Failed_changes_keep_their_message_and_cancel_the_clean()
    {
        // M has no archive and X has no folder, so both fail while A still installs.
        var frame = Pages.Open("--install", "M@1.0.0", "--install", "A@1.0.0", "--uninstall", "X@1.0.0", "--clean");
        ResultViewModel result = await Start(frame);

        Assert.All([result.InstallItems[0], result.UninstallItems[0]], a => Assert.Contains("Could not find", a.Details));
        Assert.True(result.UninstallItems[0].Failed.Value && result.InstallItems[1].Succeeded.Value);
        // One failure cancels the clean, so the cache keeps its archives.
        Assert.True(result.Clean!.Canceled.Value);
        Assert.True(File.Exists(Path("cache/A.1.0.0.nupkg")));
    }

    [AvaloniaFact]
    public async Task Clean_empties_the_cache_and_shows_the_released_size()
    {
        // Together with A's archive the cache holds a little over 3000 bytes, which formats in KB.
        File.WriteAllBytes(Path("cache/B.1.0.0.nupkg"), new byte[3000]);
        long size = new DirectoryInfo(Path("cache")).GetFiles().Sum(f => f.Length);
        var frame = Pages.Open("--install", "A@1.0.0", "--clean");
        await Start(frame);

        Assert.Empty(Directory.GetFiles(Path("cache")));
        Assert.Contains(Pages.Shown<TextBlock>(frame), t => t.Text == string.Format(Strings.XXX_has_been_released, $"{size / 1024.0:0.#} KB"));
    }

    /// <summary>
    /// The name hides System.IO.Path, hence the full name inside.
    /// </summary>
    private string Path(string relative) => System.IO.Path.Combine(_home, ".galvolia", relative);

    private void Package(string file)
    {
        using ZipArchive zip = ZipFile.Open(Path($"cache/{file}.nupkg"), ZipArchiveMode.Create);
        zip.CreateEntry("lib/a.txt");
    }

    private static async Task<ResultViewModel> Start(FAFrame frame)
    {
        // Waits for the process check to enable Start, then clicks it and expects a ResultPage.
        await Pages.Until(() => Pages.BarButton(frame).IsEnabled);
        Pages.Click(Pages.BarButton(frame));
        return Assert.IsType<ResultViewModel>(Assert.IsType<ResultPage>(frame.Content).DataContext);
    }
}
