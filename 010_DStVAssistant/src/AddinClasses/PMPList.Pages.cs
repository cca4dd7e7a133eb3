/*
 * Exposes the add-in's start, export and signature pages as read-only properties.
 */
using DStVAssistant.NumericalControl.GUI;
using DStVAssistant.NumericalControl.Signatures.GUI;

namespace DStVAssistant.AddinClasses
{
  internal partial class PMPList
  {
    public StartAssistantPMP StartAssistantPMP { get; }
    public ExportPMP NCExportPMP { get; }
    public SignaturePMP SignaturePMP { get; }
  }
}
