/*
 * Remembered user input is looked up by three strings, and a lookup before any save returns null.
 * A later save under the same three strings replaces the earlier value, while a different third
 * string keeps a separate value. A second AluSource opened on the same folder reads the saved
 * values back.
 */
using Zenledex.Alu.Sqlite;
using Xunit;

namespace Alu.Tests
{
    public class UserInputTests
    {
        [Fact]
        public void RememberedInputIsLoadedAndOverwritten()
        {
            using var temp = new TempFolder();
            var source = new AluSource(temp.Dir.FullName, TempFolder.Scripts.FullName);

            Assert.Null(source.LoadUserInput("InsertFootPmp", "BeamEnd", ""));
            source.SaveUserInput("InsertFootPmp", "BeamEnd", "", "Front");
            source.SaveUserInput("InsertFootPmp", "BeamEnd", "", "Back");
            // Only the third key differs, so this save leaves the value "Back" stored under the
            // empty third key untouched.
            source.SaveUserInput("InsertFootPmp", "BeamEnd", "other", "Front");

            // A new instance opens the existing file without running the script again.
            var reopened = new AluSource(temp.Dir.FullName, TempFolder.Scripts.FullName);
            Assert.Equal("Back", reopened.LoadUserInput("InsertFootPmp", "BeamEnd", ""));
            Assert.Equal("Front", reopened.LoadUserInput("InsertFootPmp", "BeamEnd", "other"));
        }
    }
}
