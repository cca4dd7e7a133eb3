using System.Runtime.CompilerServices;

// The tests call the report's view model, whose members are internal.
[assembly: InternalsVisibleTo("DStVAssistant.Tests")]
