/*
 * Empty view-model class with no members and no state.
 */
namespace DStVAssistant.GUI.MainWindow
{
  public class MainWindowViewModel
  { }
}
