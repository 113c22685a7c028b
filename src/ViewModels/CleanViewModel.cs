/*
 * Empties the cache folder as a last step unless a change failed, and reports how much space it
 * frees.
 */
using Galvolia.PackageTools.UI.Resources;
using Reactive.Bindings;

namespace Galvolia.PackageTools.UI.ViewModels;

public class CleanViewModel : ActionViewModel
{
    public CleanViewModel(string cache, bool anyChangeFailed) : base(Strings.Clean, "")
    {
        // The files stay for another try when a change failed.
        Canceled.Value = anyChangeFailed;
        // Returning before Run leaves Succeeded, Failed and Details at their defaults.
        if (anyChangeFailed)
            return;
        Run(done =>
        {
            // Takes top-level files only and sums their size before deleting them.
            FileInfo[] files = new DirectoryInfo(cache).GetFiles();
            SizeToBeReleased.Value = FormatSize(files.Sum(f => f.Length));
            foreach (FileInfo file in files)
            {
                file.Delete();
                done.Add(file.FullName);
            }
        });
    }

    public ReactivePropertySlim<bool> Canceled { get; } = new();
    public ReactivePropertySlim<string> SizeToBeReleased { get; } = new("");

    /// <summary>
    /// Divides by 1024 until the value is under 1024 or the unit is TB, keeping at most one
    /// decimal: 3000 gives 2.9 KB.
    /// </summary>
    private static string FormatSize(double size)
    {
        string[] units = ["B", "KB", "MB", "GB", "TB"];
        int unit = 0;
        for (; size >= 1024 && unit < units.Length - 1; unit++)
            size /= 1024;
        return $"{size:0.#} {units[unit]}";
    }
}
