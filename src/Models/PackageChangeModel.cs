/*
 * One requested change: a package name and its version, which may be empty.
 */
namespace Galvolia.PackageTools.UI.Models;

public record PackageChangeModel(string Name, string Version);
