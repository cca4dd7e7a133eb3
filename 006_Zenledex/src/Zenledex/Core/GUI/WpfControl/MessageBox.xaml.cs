/*
 * Shows a dialog window with a text, an icon and a set of buttons, and records which button closed
 * it. The constructor stores the text and the check box flag, builds the markup, reveals the
 * buttons chosen by the MessageBoxButton value, then sets the icon through a notifying property.
 * Each button handler writes its Result into ResultValue and closes the window, so callers read
 * ResultValue after the window has closed. If the window closes without a button handler running,
 * ResultValue keeps its HitAbort default.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenledex.Core.GUI.WpfControl
{
    /// <summary>
    /// Interaktionslogik für MessageBox.xaml
    /// </summary>
    public partial class MessageBox : Window, INotifyPropertyChanged
    {
        private bool checkBoxIsActive;
        private bool checkBoxValue;
        /// <summary>
        /// Starts as Stop, but the constructor always overwrites it through MessageBoxIconValue.
        /// </summary>
        private MessageBoxIcon messageBoxIcon = MessageBoxIcon.Stop;
        /// <summary>
        /// Public field the caller reads after closing; HitAbort stays when no button handler ran,
        /// and Cancel also writes HitAbort.
        /// </summary>
        public Result ResultValue = Result.HitAbort;



        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, so an event with no subscribers
        /// is not invoked.
        /// </summary>
        private void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        /// <summary>
        /// Get-only and without change notification, so it is fixed once the constructor assigns
        /// it.
        /// </summary>
        public string Text { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        public bool CheckBoxIsActive { get; set; }
        public bool CheckBoxValue { get; set; }
        public MessageBoxIcon MessageBoxIconValue
        {
            get
            {
                return messageBoxIcon;
            }
            set
            {
                messageBoxIcon = value;
                // Notifies on every assignment, even when the value is unchanged.
                OnPropertyChanged("MessageBoxIconValue");
            }
        }


        public MessageBox(string Text, MessageBoxIcon messageBoxIcon, MessageBoxButton messageBoxButton, bool checkBoxIsActive = false)
        {
            this.Text = Text;
            CheckBoxIsActive = checkBoxIsActive;
            // InitializeComponent creates the named button fields, so HandleIconVisibility must
            // run after it or those fields would still be null.
            InitializeComponent();
            HandleIconVisibility(messageBoxButton);
            // Assigned after the markup exists so the notification reaches any listener the markup
            // attached.
            MessageBoxIconValue = messageBoxIcon;
        }

        /// <summary>
        /// Only ever makes buttons visible and never hides one, so buttons not listed for a value
        /// keep the visibility set in the markup. For example, OkCancel shows ButtonOkay and
        /// ButtonCancel.
        /// </summary>
        private void HandleIconVisibility(MessageBoxButton messageBoxButton)
        {
            switch (messageBoxButton)
            {
                // Shows Cancel, Retry and Ignore; Cancel here still reports HitAbort.
                case MessageBoxButton.ArbortRetryIgnore:
                    ButtonCancel.Visibility = Visibility.Visible;
                    ButtonRetry.Visibility = Visibility.Visible;
                    ButtonIgnore.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.Ok:
                    ButtonOkay.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OkCancel:
                    ButtonOkay.Visibility = Visibility.Visible;
                    ButtonCancel.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.RetryCancel:
                    ButtonCancel.Visibility = Visibility.Visible;
                    ButtonRetry.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNo:
                    ButtonYes.Visibility = Visibility.Visible;
                    ButtonNo.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNoCancel:
                    ButtonYes.Visibility = Visibility.Visible;
                    ButtonNo.Visibility = Visibility.Visible;
                    ButtonCancel.Visibility = Visibility.Visible;
                    break;
                // A value outside the enum, such as (MessageBoxButton)0, changes no visibility.
                default:
                    break;
            }
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so other buttons are filtered out; a left
            // press lets the user drag the window.
            if(e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            ResultValue = Result.HitAbort;
                this.Close();
        }

        private void ButtonRetry_Click(object sender, RoutedEventArgs e)
        {
            ResultValue = Result.HitRetry;
                this.Close();
            
        }

        private void ButtonIgnore_Click(object sender, RoutedEventArgs e)
        {
            ResultValue = Result.HitIgnore;
            this.Close();
        }

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {ResultValue = Result.HitNo;
            this.Close();
        }

        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {ResultValue = Result.HitYes;
            this.Close();
        }

        private void ButtonOkay_Click(object sender, RoutedEventArgs e)
        {ResultValue = Result.HitOk;
            this.Close();
        }



        /// <summary>
        /// Explicit values start at 1, so default(MessageBoxButton), which is 0, matches no member
        /// and reaches the default case.
        /// </summary>
        public enum MessageBoxButton:int
        {
            ArbortRetryIgnore = 1,
            Ok = 2,
            OkCancel = 3,
            RetryCancel = 4,
            YesNo = 5,
            YesNoCancel = 6
        }
        public enum MessageBoxIcon : int
        {
            Warning = 1,
            Information = 2,
            Question = 3,
            Stop = 4
        }
        /// <summary>
        /// Values start at 1, so 0 names no result.
        /// </summary>
        public enum Result : int
        {
            HitAbort = 1,
            HitIgnore = 2,
            HitNo = 3,
            HitOk = 4,
            HitRetry = 5,
            HitYes = 6,
            HitCancel = 7
        }
    }
}
