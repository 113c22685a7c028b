/*
 * Reads the requested changes from the command line, keeps IsBusy set until it is safe to proceed,
 * and applies the changes when asked. The constructor fills the three lists and starts the process
 * check. That check clears IsBusy once no process named Galvolia is left, and never clears it
 * while another copy of this program runs. Next then runs every change synchronously and bundles
 * the outcomes into a ResultViewModel.
 */
using System.Diagnostics;
using Galvolia.PackageTools.UI.Models;
using Reactive.Bindings;

namespace Galvolia.PackageTools.UI.ViewModels;

public class MainViewModel
{
    private readonly bool _clean;

    public MainViewModel(string[] args)
    {
        _clean = args.Contains("--clean");
        for (int i = 1; i < args.Length; i++)
        {
            string[] package = args[i].Split('@', 2);
            List<PackageChangeModel>? items = args[i - 1] switch
            {
                "--install" => InstallItems,
                "--update" => UpdateItems,
                "--uninstall" => UninstallItems,
                _ => null,
            };
            items?.Add(new PackageChangeModel(package[0], package.ElementAtOrDefault(1) ?? ""));
        }
        // Not awaited; with no Galvolia process the check finishes before the constructor returns,
        // because awaiting an empty WhenAll completes at once.
        _ = CheckProcessesAsync();
    }

    public List<PackageChangeModel> InstallItems { get; } = [];
    public List<PackageChangeModel> UpdateItems { get; } = [];
    public List<PackageChangeModel> UninstallItems { get; } = [];
    public ReactivePropertySlim<PackageChangeModel?> SelectedItem { get; } = new();
    public ReactivePropertySlim<bool> IsBusy { get; } = new(true);
    public ReactivePropertySlim<bool> OtherInstancesRunning { get; } = new();
    public ReactivePropertySlim<bool> WaitingForTermination { get; } = new();

    // Runs on the UI thread, which the awaits return to.
    private async Task CheckProcessesAsync()
    {
        using Process current = Process.GetCurrentProcess();
        if (Process.GetProcessesByName(current.ProcessName).Any(p => p.Id != current.Id))
        {
            OtherInstancesRunning.Value = true;
            return;
        }
        Process[] galvolia = Process.GetProcessesByName("Galvolia");
        WaitingForTermination.Value = galvolia.Length > 0;
        await Task.WhenAll(galvolia.Select(p => p.WaitForExitAsync()));
        WaitingForTermination.Value = false;
        IsBusy.Value = false;
    }

    /// <summary>Applies the changes in turn, then cleans the cache when asked to, and returns their result.</summary>
    public ResultViewModel Next()
    {
        string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".galvolia");
        List<ActionViewModel> install = InstallItems.Select(p => ActionViewModel.Install(root, p)).ToList();
        List<ActionViewModel> update = UpdateItems.Select(p => ActionViewModel.Update(root, p)).ToList();
        List<ActionViewModel> uninstall = UninstallItems.Select(p => ActionViewModel.Uninstall(root, p)).ToList();
        // Installs run first, then updates, then uninstalls. A failure does not stop later
        // changes, but any failure cancels the clean.
        bool anyFailed = install.Concat(update).Concat(uninstall).Any(a => a.Failed.Value);
        return new ResultViewModel(install, update, uninstall,
            _clean ? new CleanViewModel(Path.Combine(root, "cache"), anyFailed) : null);
    }
}
