/*
 * Outcomes of the changes by kind, the clean or null when none was requested, and the selected
 * row.
 */
using Reactive.Bindings;

namespace Galvolia.PackageTools.UI.ViewModels;

public record ResultViewModel(
    List<ActionViewModel> InstallItems,
    List<ActionViewModel> UpdateItems,
    List<ActionViewModel> UninstallItems,
    CleanViewModel? Clean)
{
    public ReactivePropertySlim<ActionViewModel?> SelectedItem { get; } = new();
}
