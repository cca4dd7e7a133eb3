/*
 * Hosts a WPF user control on a property page. A Windows Forms ElementHost carries the WPF
 * content, and Show passes its window handle to the base window-from-handle control. The user
 * control can be given at construction or later through UserControl. HandleKeyStrokes takes raw
 * keyboard messages from outside and, while the host has focus, forwards Tab and Enter to the WPF
 * content.
 */
using System;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Controls;
using SolidWorks.Interop.sldworks;

namespace Zenledex.Core.PmpClasses
{
    public class WpfControl : WindowFromHandle
    {
        /// <summary>
        /// This is the host window, and its Child is the WPF control.
        /// </summary>
        public ElementHost elementhost;

        private UserControl userControl;

        /// <summary>
        /// These are the Win32 key message codes that the message argument is compared against.
        /// </summary>
        private const UInt32 WM_KEYUP = 0x0101;
        private const UInt32 WM_KEYDOWN = 0x0100;
        /// <summary>
        /// This is true when the host or any window inside it has keyboard focus.
        /// </summary>
        public bool HasFocus { get => elementhost.ContainsFocus; }

        public UserControl UserControl
        {
            get => userControl;
            // Setting this replaces the host's content at once.
            set
            {
                userControl = value;
                elementhost.Child = userControl;
                
            }
        }

        public WpfControl(PropertyManagerPageGroup group, int id, string caption ="", string hint = "", Align align = Align.LeftEdge, bool smallGapAbove = false) : base(group, id, caption, hint, align, smallGapAbove)
        {
            elementhost = new ElementHost();
            elementhost.BackColor = System.Drawing.Color.Transparent;
        }

        public WpfControl(
            PropertyManagerPageGroup group,
            int id,
            UserControl userControl,
            string caption = "",
            string hint = "",
            Align align = Align.LeftEdge,
            bool smallGapAbove = false
            ) : base(group, id, caption, hint, align, smallGapAbove)
        {
            elementhost = new ElementHost();
            elementhost.BackColor = System.Drawing.Color.Transparent;
            // The value goes through the property so the host's child is set as well.
            UserControl = userControl;
            
            
        }

        /// <summary>
        /// This can make the Wpf element work like a tooltip hardware wise, but not software wise. Meaning you need to create some sort of UsercontrolAssitent for it. 
        /// </summary>
        /// <returns> True if the Wpf element handles the keystroke </returns>
        public bool HandleKeyStrokes(int wParam, int message)
        {
            // Only Tab and Enter are handled, and only while the host has focus; every other case
            // returns false.
            if(HasFocus)
            {
                if (wParam == (int)System.Windows.Forms.Keys.Tab || wParam == (int)System.Windows.Forms.Keys.Enter)
                {
                    if(message == WM_KEYUP)
                    {

                        // The key is rebuilt as a WPF KeyUp routed event with timestamp 0 and
                        // raised on the user control.
                        userControl.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, FormKeyIntToWpfKey(wParam) )
                        {
                            RoutedEvent = Keyboard.KeyUpEvent
                        });
                        return true;
                    }
                    else if ( message == WM_KEYDOWN )
                    {
                        userControl.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, FormKeyIntToWpfKey(wParam) )
                        {
                            RoutedEvent = Keyboard.KeyDownEvent
                        });
                        return true;
                    }
                    // Tab or Enter arriving with any other message is still reported as handled,
                    // but nothing is forwarded.
                    return true;
                }


            }
            return false;
        }

        private Key FormKeyToWpfKey(System.Windows.Forms.Keys keys)
        {
            Key key = Key.None;
            // Keys are mapped by enum name, so Keys.Tab becomes Key.Tab, and a name that WPF does
            // not know yields Key.None.
            if (Enum.TryParse(keys.ToString(), out Key wpfKey))
            {

                key = wpfKey;
            }
            return key;
        }

        private Key FormKeyIntToWpfKey(int key)
        {
            return FormKeyToWpfKey((System.Windows.Forms.Keys)key);
        }

        public void Show()
        {
            // Reading Handle creates the host's window if it does not exist yet, and the base
            // control then uses that window.
            SetHandle(elementhost.Handle);
        }
    }
}
