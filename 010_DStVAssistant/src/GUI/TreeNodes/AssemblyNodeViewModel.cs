/*
 * Empty view-model class with no members and no state.
 */
namespace DStVAssistant.GUI.TreeNodes
{
  public class AssemblyNodeViewModel
  { }
}
