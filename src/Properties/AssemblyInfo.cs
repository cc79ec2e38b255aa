using System.Runtime.CompilerServices;

// The test project reaches the adapter's internal helpers.
[assembly: InternalsVisibleTo("Tests")]
