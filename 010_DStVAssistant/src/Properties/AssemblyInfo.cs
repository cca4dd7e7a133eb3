using System.Runtime.CompilerServices;

// The tests call the jobs' code behind the licence check.
[assembly: InternalsVisibleTo("DStVAssistant.Tests")]
