using System.Runtime.CompilerServices;

// The tests run the framework's internal tree operations directly.
[assembly: InternalsVisibleTo("Tests")]
