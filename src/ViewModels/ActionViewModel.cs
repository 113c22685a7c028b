/*
 * Carries out one package change and records its outcome. Each factory builds a view model for the
 * package and passes a step to Run. Run executes the step immediately, collects the paths it
 * touched, and turns an exception into Failed plus its message. Archives come from
 * root/cache/NAME.VERSION.nupkg, and installed versions live in root/packages/NAME/VERSION.
 */
using System.IO.Compression;
using Galvolia.PackageTools.UI.Models;
using Reactive.Bindings;

namespace Galvolia.PackageTools.UI.ViewModels;

public class ActionViewModel(string name, string version)
{
    public string Name { get; } = name;
    public string Version { get; } = version;
    public ReactivePropertySlim<bool> Succeeded { get; } = new();
    public ReactivePropertySlim<bool> Failed { get; } = new();

    // The files written and the folders deleted, a line each, then the error if the step failed.
    public string Details { get; private set; } = "";

    // Extracts cache/NAME.VERSION.nupkg into packages/NAME/VERSION.
    public static ActionViewModel Install(string root, PackageChangeModel package) =>
        new ActionViewModel(package.Name, package.Version).Run(done => Extract(root, package, done));

    // Installs the version, then deletes the package's other versions.
    public static ActionViewModel Update(string root, PackageChangeModel package) =>
        new ActionViewModel(package.Name, package.Version).Run(done =>
        {
            // Extracting first means a failed extraction throws before any old version is deleted.
            Extract(root, package, done);
            // Example: with packages/B holding 1.0.0 and 2.0.0, updating to 2.0.0 deletes only
            // 1.0.0.
            foreach (string folder in Directory.GetDirectories(Path.Combine(root, "packages", package.Name))
                         .Where(folder => Path.GetFileName(folder) != package.Version))
            {
                Directory.Delete(folder, true);
                done.Add(folder);
            }
        });

    public static ActionViewModel Uninstall(string root, PackageChangeModel package) =>
        new ActionViewModel(package.Name, package.Version).Run(done =>
        {
            string folder = Path.Combine(root, "packages", package.Name, package.Version);
            // Deletes recursively; a missing folder throws, which Run records as a failure.
            Directory.Delete(folder, true);
            done.Add(folder);
        });

    /// <summary>
    /// Exactly one of Succeeded and Failed ends up true; paths added before an exception stay in
    /// Details ahead of its message.
    /// </summary>
    protected ActionViewModel Run(Action<List<string>> step)
    {
        var done = new List<string>();
        try
        {
            step(done);
            Succeeded.Value = true;
        }
        catch (Exception e)
        {
            done.Add(e.Message);
            Failed.Value = true;
        }
        Details = string.Join(Environment.NewLine, done);
        return this;
    }

    private static void Extract(string root, PackageChangeModel package, List<string> done)
    {
        string folder = Path.Combine(root, "packages", package.Name, package.Version);
        ZipFile.ExtractToDirectory(Path.Combine(root, "cache", $"{package.Name}.{package.Version}.nupkg"), folder, true);
        // Lists every file now in the folder, including any that were there before extraction.
        done.AddRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
    }
}
