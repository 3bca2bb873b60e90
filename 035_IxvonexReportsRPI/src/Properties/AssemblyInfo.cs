using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Ixvonex.Reports.RPI")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Tests")]
