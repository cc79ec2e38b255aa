using System.Runtime.CompilerServices;

// The test project drives the adapter's internal services the way the adapter itself joins them.
[assembly: InternalsVisibleTo("Tests")]
