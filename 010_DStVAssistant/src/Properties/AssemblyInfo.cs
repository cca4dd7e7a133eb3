using System.Runtime.CompilerServices;

// The tests call the jobs' code behind the licence check and the report's view model, whose members are internal.
[assembly: InternalsVisibleTo("DStVAssistant.Tests")]
