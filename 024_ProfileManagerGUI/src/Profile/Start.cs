using ProfileManager.Models.Profile;
using System;

namespace ProfileManager.GUI.Profile
{
    /// <summary>
    /// Tells the host that a beam was chosen in the profile dialog.
    /// </summary>
    public static class Start
    {
        public static event Action<Beam> BeamSelected;

        public static void InvokeEvent()
        {
            BeamSelected?.Invoke(ProfileManagerDialog.dialog?.SelectedBeam);
        }
    }
}
