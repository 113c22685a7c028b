// Stand-in for the Galvolia.Controls library's ProgressRing, which this repository does not hold:
// it hands on to FluentAvalonia's FAProgressRing and keeps its look.
using FluentAvalonia.UI.Controls;

namespace Galvolia.Controls;

public class ProgressRing : FAProgressRing
{
    protected override Type StyleKeyOverride => typeof(FAProgressRing);
}
