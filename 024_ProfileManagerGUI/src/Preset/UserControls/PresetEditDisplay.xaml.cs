/*
 * Window that shows one preset in a grid and lets the user edit and save its values. The preset
 * comes either directly from the caller or, looked up by type and name, from PresetController, and
 * it is also added to the Presets list. InitPresets builds the grid columns from the preset's data
 * entries, and Save hands the preset back to PresetController for update.
 */
using ProfileManager.Models.Misc.Preset;
using ProfileManager.Service.Access.Misc.Preset;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ProfileManager.GUI.Properties;

namespace ProfileManager.GUI.Preset.UserControls
{
    /// <summary>
    /// Interaction logic for PresetEditDisplay.xaml
    /// </summary>
    public partial class PresetEditDisplay : Window
    {
        private List<Models.Misc.Preset.Preset> presets = new List<Models.Misc.Preset.Preset>();
        public List<Models.Misc.Preset.Preset> Presets
        {
            get { return presets; }
            set { presets = value; }
        }

        Models.Misc.Preset.Preset preset;

        public PresetEditDisplay(Models.Misc.Preset.Preset preset)
        {
            this.preset = preset;
            presets.Add(this.preset);
            // InitializeComponent must run before InitPresets, because InitPresets uses
            // PresetGrid, which the XAML creates.
            InitializeComponent();
            InitPresets();
        }

        public PresetEditDisplay(String type, String name)
        {
            // Blocks on the async lookup with .Result, so the window is not built until the
            // controller answers. A null result leaves the grid without columns.
            preset = PresetController.GetPresetByTypeAndName(type, name).Result;
            presets.Add(preset);
            InitializeComponent();
            InitPresets();
        }

        private void InitPresets()
        {
            PresetGrid.Columns.Clear();
            if (preset != null)
            {
                PresetGrid.Columns.Add(new DataGridTextColumn()
                {
                    Header = Properties.Resources.PresetManager_Delete_DataGridColumnName,
                    Binding = new Binding("Name"),
                    Width = new DataGridLength(2, DataGridLengthUnitType.Star),
                    MinWidth = 80
                });
                // Column i+1 binds to PresetDatas[i].Value, so the grid columns follow the order
                // of the data entries. A Bool entry gets a checkbox column with a string-to-bool
                // converter, and every other type gets a text column.
                for (int i = 0; i < preset.PresetDatas.Count; i++)
                {
                    var itemWidth = new DataGridLength(preset.PresetDatas.ElementAt(i).Data.Name.Count() * 10);
                    if (preset.PresetDatas.ElementAt(i).Data.Type == DataType.Bool)
                    {
                        PresetGrid.Columns.Add(new DataGridCheckBoxColumn()
                        {
                            Header = new Label() { Content = preset.PresetDatas.ElementAt(i).Data.Name, ToolTip = preset.PresetDatas.ElementAt(i).Data.Name },
                            Binding = new Binding($"PresetDatas[{i}].Value") { Converter = new StringToBoolConverter() }
                        }); ;
                    }
                    else
                    {
                        PresetGrid.Columns.Add(new DataGridTextColumn()
                        {
                            Header = new Label() { Content = preset.PresetDatas.ElementAt(i).Data.Name, ToolTip = preset.PresetDatas.ElementAt(i).Data.Name },
                            Binding = new Binding($"PresetDatas[{i}].Value")
                        });
                    } //end if

                    // Runs on every loop pass: each column added so far is sized to its header,
                    // then the first column's minimum becomes its current actual width and it
                    // switches to fit its cells.
                    foreach (DataGridColumn col in PresetGrid.Columns)
                    {
                        col.Width = new DataGridLength(1, DataGridLengthUnitType.SizeToHeader);
                    }

                    PresetGrid.Columns.First().MinWidth = PresetGrid.Columns.First().ActualWidth;
                    PresetGrid.Columns.First().Width = new DataGridLength(1, DataGridLengthUnitType.SizeToCells);
                }
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // The parameterless Window.Close overload is chosen here, not this two-argument
            // handler.
            this.Close();
        }

        private async void Save(object sender, RoutedEventArgs e)
        {
            // As an async void event handler, an exception from UpdatePreset is not observed by
            // any caller.
            await PresetController.UpdatePreset(preset);
        }

    }
}
