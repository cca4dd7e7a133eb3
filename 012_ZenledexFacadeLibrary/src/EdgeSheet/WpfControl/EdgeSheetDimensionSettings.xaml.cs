/*
 * Builds a WPF form of labelled text boxes from an edge sheet element's dimensions and reports the
 * user's edits as events. Basic dimensions go into the Dimensions panel and Equation dimensions
 * into the Equations panel. A title is shown only when its panel has entries.
 * SetDimensionsAndEquations resets the form first, so each call replaces the earlier rows. The
 * uIElements list holds the text boxes in the order they were created, and OnKeyUp uses that order
 * to move focus. The preview button raises ButtonClickHandler with CreatePreviewID.
 */
using Zenledex.FacadeLibrary.Properties;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TextBox = System.Windows.Controls.TextBox;

namespace Zenledex.FacadeLibrary.EdgeSheet.WpfControl
{
    /// <summary>
    /// Interaction logic for EdgeSheetDimensionSettings.xaml
    /// </summary>
    public partial class EdgeSheetDimensionSettings : UserControl
    {
        public event System.EventHandler<ButtonClickEvent> ButtonClickHandler;
        public event System.EventHandler<DimensionChanged> DimensionChangedEvent;
        public event System.EventHandler<EquationChanged> EquationChangedEvent;
        /// <summary>
        /// ID carried by the ButtonClickEvent that CreatePreview raises, so subscribers can tell
        /// which button fired.
        /// </summary>
        public const int CreatePreviewID = 1001;

        /// <summary>
        /// Dimension names handled as angles: values below π are taken as radians and shown in
        /// degrees. Among these, only Basic rows also get the green background and tooltip.
        /// </summary>
        private readonly List<string> Angles = new List<string> { "MainBendAngle1", "MainBendAngle2" };

        /// <summary>
        /// Text boxes in creation order, dimension boxes first and then equation boxes.
        /// ResetDimensions clears the list and SetDimensionsAndEquations refills it.
        /// </summary>
        private List<UIElement> uIElements = new List<UIElement>();

        public EdgeSheetDimensionSettings()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Tab or Return moves focus to the box after the focused one in uIElements. On the last
        /// box, or when no box has focus, nothing moves. The key is marked handled either way, so
        /// the default Tab navigation does not move focus as well. Other keys go to the base
        /// handler.
        /// </summary>
        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Tab|| e.Key == System.Windows.Input.Key.Return)
            {
                for (int i = 0; i < uIElements.Count;i++) 
                { 
                    if(uIElements[i].IsFocused && i<uIElements.Count-1)
                    {
                        uIElements[i + 1].Focus();
                        break;
                    }
                }
                e.Handled = true;
            }
            else
            {
                base.OnKeyUp(e);
            }
        }

        public void SetDimensionsAndEquations(ProfileManager.Models.EdgeSheet.EdgeSheetElement element)
        {
            // Clearing first stops rows from an earlier element from piling up. A null element
            // leaves an empty form with both titles collapsed.
            ResetDimensions();

            if (element != null)
            {
                Dictionary<string, string> Dimensions = new Dictionary<string, string>();
                Dictionary<string, string> Equations = new Dictionary<string, string>();
                // Names become dictionary keys, so two Basic dimensions with the same name make
                // Add throw. Commas are turned into dots so that, for example, "12,5" parses as
                // 12.5 under the invariant culture.
                foreach (ProfileManager.Models.EdgeSheet.EdgeSheetDimension ESD in element.EdgeSheetDimensions.Where(ESD => ESD.Dimension.Type == ProfileManager.Models.EdgeSheet.DimensionType_EdgeSheet.Basic).Select(ESD => ESD))
                {
                    Dimensions.Add(ESD.Dimension.Name, ESD.Value.Replace(',', '.'));
                }
                foreach (ProfileManager.Models.EdgeSheet.EdgeSheetDimension ESD in element.EdgeSheetDimensions.Where(ESD => ESD.Dimension.Type == ProfileManager.Models.EdgeSheet.DimensionType_EdgeSheet.Equation).Select(ESD => ESD))
                {
                    Equations.Add(ESD.Dimension.Name, ESD.Value.Replace(',', '.'));
                }

                if (Dimensions.Count > 0)
                {
                    this.DimensionTitle.Visibility = Visibility.Visible;
                    foreach (KeyValuePair<string, string> KV in Dimensions)
                    {
                        DockPanel dockP = new DockPanel()
                        {
                            HorizontalAlignment = HorizontalAlignment.Stretch
                        };
                        Label label = new Label
                        {
                            Content = KV.Key,
                            Margin = new Thickness(5)
                        };
                        label.SetValue(DockPanel.DockProperty, Dock.Left);
                        dockP.Children.Add(label);
                        // A Basic value that does not parse gets no text box, and its row is never
                        // added to the panel, so the dimension does not appear at all.
                        if (double.TryParse(KV.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double V))
                        {
                            IOTextBox textBox = new IOTextBox
                            {
                                Margin = new Thickness(5),
                                Text = KV.Value
                            };
                            if (Angles.Contains(KV.Key))
                            {
                                textBox.Background = Brushes.LightGreen;
                                textBox.ToolTip = Properties.Resources.EdgeSheetMainBendTooltip;
                                // Radians to degrees, V·360/(2π): a value of 1.5708 (about π/2) is
                                // shown as about 90. A value of 90 is not below π, so it is taken
                                // as degrees already and stays 90.
                                if (V < System.Math.PI)
                                {
                                    textBox.Text = ((V*360)/(System.Math.PI*2)).ToString(CultureInfo.InvariantCulture);
                                }
                            }
                            textBox.Tag = KV.Key;
                            textBox.SetValue(DockPanel.DockProperty, Dock.Right);
                            // The handler is attached after Text is set, so filling the box does
                            // not raise DimensionChangedEvent.
                            textBox.TextChanged += OnDimensionChanged;
                            dockP.Children.Add(textBox);
                            this.Dimensions.Children.Add(dockP);
                            uIElements.Add(textBox);
                        }
                    }
                }
                else
                {
                    this.DimensionTitle.Visibility = Visibility.Collapsed;
                }

                if (Equations.Count > 0)
                {
                    this.EquationTitle.Visibility = Visibility.Visible;
                    foreach (KeyValuePair<string, string> KV in Equations)
                    {
                        DockPanel dockP = new DockPanel()
                        {
                            HorizontalAlignment = HorizontalAlignment.Stretch
                        };
                        Label label = new Label
                        {
                            Content = KV.Key,
                            Margin = new Thickness(5)
                        };
                        label.SetValue(DockPanel.DockProperty, Dock.Left);
                        dockP.Children.Add(label);
                        if (double.TryParse(KV.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double V))
                        {
                            IOTextBox textBox = new IOTextBox
                            {
                                Margin = new Thickness(5)
                            };
                            textBox.Text = KV.Value;
                            // Equation angles get the same radian-to-degree display but no
                            // highlight or tooltip.
                            if (Angles.Contains(KV.Key)&& V < System.Math.PI)
                            {
                                textBox.Text = ((V * 360) / (System.Math.PI * 2)).ToString(CultureInfo.InvariantCulture);
                            }
                            textBox.Tag = KV.Key;
                            textBox.SetValue(DockPanel.DockProperty, Dock.Right);
                            textBox.TextChanged += OnEquationChanged;
                            dockP.Children.Add(textBox);
                            uIElements.Add(textBox);
                        }

                        // Unlike Basic rows, the equation row is added even when its value does
                        // not parse, so the label appears with no text box.
                        this.Equations.Children.Add(dockP);
                    }
                }
                else
                {
                    this.EquationTitle.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Parses the box text as typed, with NumberStyles.Float and the invariant culture. Text
        /// that does not parse, such as "1," or an empty box, raises no event. Angle boxes report
        /// the displayed degree value, with no conversion back to radians.
        /// </summary>
        private void OnEquationChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox != null && !string.IsNullOrEmpty(textBox.Tag.ToString()))
            {
                if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double Q))
                {
                    this.EquationChangedEvent?.Invoke(this, new EquationChanged(textBox.Tag.ToString(), Q));
                }
            }
        }

        /// <summary>
        /// Same as OnEquationChanged but raises DimensionChangedEvent. The Tag holds the dimension
        /// name set when the box was built.
        /// </summary>
        private void OnDimensionChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox != null && !string.IsNullOrEmpty(textBox.Tag.ToString()))
            {
                if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double Q))
                {
                    this.DimensionChangedEvent?.Invoke(this, new DimensionChanged(textBox.Tag.ToString(), Q));
                }
            }
        }

        /// <summary>
        /// Resets the state that OnKeyUp and SetDimensionsAndEquations share: the focus list, both
        /// panels and both titles.
        /// </summary>
        private void ResetDimensions()
        {
            this.uIElements.Clear();
            this.Dimensions.Children.Clear();
            this.Equations.Children.Clear();
            this.EquationTitle.Visibility = Visibility.Collapsed;
            this.DimensionTitle.Visibility = Visibility.Collapsed;
        }

        private void CreatePreview(object sender, RoutedEventArgs e)
        {
            this.ButtonClickHandler?.Invoke(this, new ButtonClickEvent(CreatePreviewID));
        }
    }

    /// <summary>
    /// Event data for button clicks, holding the button ID, such as CreatePreviewID.
    /// </summary>
    public class ButtonClickEvent : System.EventArgs
    {
        public int ButtonID { get; set; }
        public ButtonClickEvent(int buttonClickID)
        {
            this.ButtonID = buttonClickID;
        }
    }

    /// <summary>
    /// Event data for an edited Basic dimension: its name and the parsed value.
    /// </summary>
    public class DimensionChanged : System.EventArgs
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public DimensionChanged(string name, double value)
        {
            this.Name = name;
            this.Value = value;
        }
    }

    /// <summary>
    /// Event data for an edited Equation dimension: its name and the parsed value.
    /// </summary>
    public class EquationChanged : System.EventArgs
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public EquationChanged(string name, double value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
