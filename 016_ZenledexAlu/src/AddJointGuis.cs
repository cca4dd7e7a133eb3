/*
 * Implements the add-joint callbacks with modal dialogs that ask for a connection name, a part
 * file name, and whether to reuse an existing part with the same name. Each method returns the
 * user's choice, or null or false when the dialog is not confirmed. GetPartName asks again until
 * the user either cancels or gives a name it accepts. A name that matches the initial one needs an
 * extra warning confirmation. The instance keeps the warning's suppression flag between calls, so
 * once it is set, later calls skip the warning.
 */
using System;

namespace Zenledex.Alu
{
    public class AddJointGuis : IAddJointCallbacks
    {
        private readonly IntPtr? owner;
        public bool SuppressSameNameWarning { get; set; }

        public AddJointGuis(IntPtr? owner)
        {
            this.owner = owner;
        }

        public string GetNewJointName(string currentName)
        {
            var dialog = new ConnectionNameDialog(owner);

            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmation.
            // A false or null result both give null.
            if (dialog.ShowDialog() == true)
            {
                return dialog.ConnectionName;
            }

            return null;
        }

        public string GetPartName(string initialName, string suggestion = null)
        {
            if (initialName == null)
            {
                throw new ArgumentNullException(nameof(initialName));
            }

            string result;
            bool isConfirmed;
            do
            {
                var dialog = new PartFileNameDialog(initialName, owner);

                // Cancelling on any pass ends the loop at once with null, even after earlier
                // warnings were declined.
                if (dialog.ShowDialog() != true)
                {
                    return null;
                }

                result = dialog.PartName;

                // The case-insensitive match means an initial "Bracket" and an entry of "BRACKET"
                // count as the same name and trigger the warning.
                if (result.Equals(initialName, StringComparison.OrdinalIgnoreCase))
                {
                    if (SuppressSameNameWarning)
                    {
                        isConfirmed = true;
                    }
                    else
                    {
                        var warningDialog = new PartFileNameWarning(owner);
                        isConfirmed = warningDialog.ShowDialog() == true;
                        // The dialog's suppression choice is stored even when the user declines
                        // the warning. A declined warning sends the user back to the name dialog.
                        SuppressSameNameWarning = warningDialog.SuppressWarning;
                    }
                }
                else
                {
                    isConfirmed = true;
                }
            } while (!isConfirmed);

            return result;
        }

        public bool UseExistingPartWithSameName(string name)
        {
            var dialog = new YesNoWarningDialog(Strings.PartNameDuplicatePrompt, owner);

            var result = dialog.ShowDialog();

            return result == true;
        }
    }
}
