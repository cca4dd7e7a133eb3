using System;
using System.Windows.Controls;

namespace Zenledex.Types.Settings
{
    /// <summary>
    /// One page of a <see cref="SettingsWindow"/>: checks and saves its own settings.
    /// </summary>
    public abstract class SettingsWindowPage : UserControl
    {
        protected SettingsWindowPage(string id, string title, SettingsWindow window)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Title = title;
            Window = window ?? throw new ArgumentNullException(nameof(window));
        }

        public string Id { get; }
        public string Title { get; }
        public SettingsWindow Window { get; }

        /// <summary>
        /// Tells the window that a setting on this page was changed, so that it can be applied.
        /// </summary>
        protected void RaiseSettingChanged() => Window.OnSettingChanged();

        /// <returns>null if the page's settings can be saved.</returns>
        public abstract InvalidSettingMessage CheckSettings();
        public abstract void SaveSettings();
    }
}
