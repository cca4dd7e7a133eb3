/*
 * Creates a task pane through the wrapper with an empty icon file and adds one button whose action
 * counts clicks. Clicking it through the host's pane should run the action once, and an icon path
 * that does not exist is refused.
 */
using System.IO;
using System.Linq;
using Xunit;
using Zenledex.Core;

namespace Wrapper.Tests
{
    [Collection("host")]
    public class TaskPaneTests
    {
        [Fact]
        public void TaskPaneButtonClickRunsItsAction()
        {
            string icon = Path.Combine(Path.GetTempPath(), "WrapperTestsIcon.png");
            File.WriteAllBytes(icon, new byte[0]);
            int clicks = 0;

            var view = Solidworks.CreateTaskPaneView("Zen", icon);
            // The returned index is the one the host's pane uses to find the button that gets
            // clicked.
            int index = view.AddCustomButton("Export", () => clicks++, icon);
            TestHost.App.TaskPanes.Last().ClickButton(index);

            Assert.Equal(1, clicks);
            Assert.Equal("Export", TestHost.App.TaskPanes.Last().Buttons.Single());
            Assert.Throws<System.ArgumentException>(() => Solidworks.CreateTaskPaneView("Zen", icon + ".missing"));
        }
    }
}
