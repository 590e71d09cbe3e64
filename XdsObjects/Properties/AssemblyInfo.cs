using System.Runtime.CompilerServices;

// The tests drive the client and server code from the point after the licence check.
[assembly: InternalsVisibleTo("Tests")]
