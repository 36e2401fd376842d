using System.Runtime.CompilerServices;

// The tests call the list view model's delete rule, which is internal.
[assembly: InternalsVisibleTo("PrilaDex.Tests")]
