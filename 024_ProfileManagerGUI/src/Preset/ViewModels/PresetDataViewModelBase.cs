/*
 * Row view models for single preset settings. Each subclass wraps one PresetData and keeps a typed
 * copy of its string Value. On every set it writes the new value back into that same PresetData
 * object as invariant-culture text, then calls the optional change callback. GetPresetData
 * therefore returns the edited object itself.
 */
using Zenledex.Core.GUI;
using ProfileManager.Models.Misc.Preset;
using System;
using System.Globalization;

namespace ProfileManager.GUI.Preset.ViewModels
{
    public abstract class PresetDataViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Returns the wrapped data with all edits already applied. The edit view model collects
        /// these to rebuild a preset's data list.
        /// </summary>
        public abstract PresetData GetPresetData();
    }

    public class PresetDataViewModel : PresetDataViewModelBase
    {
        private PresetData presetData;
        private string stringValue;

        private Action OnChange = null;

        public PresetData PresetData { get => presetData; set => presetData = value; }
        /// <summary>
        /// The text is stored as entered, with no parsing or validation.
        /// </summary>
        public string StringValue
        {
            get => stringValue; set
            {
                this.presetData.Value = value;
                this.stringValue = value;
                OnChange?.Invoke();
            }
        }

        public PresetDataViewModel(PresetData data, Action onChanged = null)
        {
            presetData = data;
            stringValue = data.Value;
            this.OnChange = onChanged;
        }

        public override PresetData GetPresetData()
        {
            return presetData;
        }
    }

    public class PresetDataBoolViewModel : PresetDataViewModelBase
    {
        private PresetData presetData;
        private bool boolValue;
        private Action OnChange = null;

        public PresetData PresetData { get => presetData; set => presetData = value; }
        public bool BoolValue
        {
            get => boolValue; set
            {
                this.boolValue = value;
                // Writes "True" or "False", which bool.Parse in the constructor reads back.
                this.presetData.Value = value.ToString(CultureInfo.InvariantCulture);
                OnChange?.Invoke();
            }
        }

        public PresetDataBoolViewModel(PresetData data, Action onChanged = null)
        {
            presetData = data;
            // bool.Parse accepts "True" or "False" in any letter case and throws on anything else,
            // such as a stored "1".
            boolValue = bool.Parse(data.Value);
            OnChange = onChanged;
        }

        public override PresetData GetPresetData()
        {
            return presetData;
        }
    }
    public class PresetDataIntViewModel : PresetDataViewModelBase
    {
        private PresetData presetData;
        private int intValue;
        private Action OnChange = null;

        public PresetData PresetData { get => presetData; set => presetData = value; }
        public int IntValue
        {
            get => intValue; set
            {
                this.intValue = value;
                this.presetData.Value = value.ToString(CultureInfo.InvariantCulture);
                OnChange?.Invoke();
            }
        }

        public PresetDataIntViewModel(PresetData data, Action onChanged = null)
        {
            presetData = data;
            // Invariant parsing reads "42" as 42. A stored "4.2", or a number outside the int
            // range, throws here.
            intValue = int.Parse(data.Value, CultureInfo.InvariantCulture);
            OnChange = onChanged;
        }

        public override PresetData GetPresetData()
        {
            return presetData;
        }
    }
    public class PresetDataDoubleViewModel : PresetDataViewModelBase
    {
        private PresetData presetData;
        private double doubleValue;
        private Action OnChange = null;

        public PresetData PresetData { get => presetData; set => presetData = value; }
        public double DoubleValue
        {
            get => doubleValue; set
            {
                this.doubleValue = value;
                // Invariant culture keeps the dot separator, so 1.5 is stored as "1.5" on any
                // system locale and the constructor's invariant parse reads it back.
                this.presetData.Value = value.ToString(CultureInfo.InvariantCulture);
                OnChange?.Invoke();
            }
        }

        public PresetDataDoubleViewModel(PresetData data, Action onChanged = null)
        {
            presetData = data;


            // With invariant culture the comma is a group separator, so a stored "1,5" parses as
            // 15, not 1.5.
            doubleValue = double.Parse(data.Value, CultureInfo.InvariantCulture);
            OnChange = onChanged;
        }

        public override PresetData GetPresetData()
        {
            return presetData;
        }
    }
}
