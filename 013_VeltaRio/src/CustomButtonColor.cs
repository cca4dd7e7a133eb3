using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VeltaRio
{
    /// <summary>
    /// Colours the wizard's flat buttons after the window chrome colour of the desktop theme.
    /// </summary>
    public static class CustomButtonColor
    {
        /// <summary>
        /// All controls of the given type below a control, at any depth.
        /// </summary>
        public static IEnumerable<Control> GetAll(Control control, Type type)
        {
            IEnumerable<Control> controls = control.Controls.Cast<Control>();
            return controls.SelectMany(c => GetAll(c, type)).Concat(controls).Where(c => c.GetType() == type);
        }

        /// <summary>
        /// The colorization (chrome) colour of the theme, HKCU\Software\Microsoft\Windows\DWM
        /// ColorizationColor (ARGB), or null when the theme sets none.
        /// </summary>
        public static Color? GetChromeColor()
        {
            try
            {
                object value = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\DWM")?.GetValue("ColorizationColor");
                if (value == null) return null;
                return Color.FromArgb(unchecked((int)Convert.ToUInt32(value)));
            }
            catch (Exception e)
            {
                VeltaRio.Log.Debug(e);
                return null;
            }
        }

        /// <summary>
        /// Gives a button the chrome colour (light grey when the theme sets none or pure white, lightened
        /// by 20 percent on dark themes) and a matching text colour.
        /// </summary>
        public static void ChangeButtonColor(Button button)
        {
            Color color = GetChromeColor() ?? Color.FromArgb(255, 240, 240, 240);
            if (color == Color.FromArgb(255, 255, 255, 255))
                color = Color.FromArgb(255, 240, 240, 240);
            else if (color.R <= 212 && color.G <= 212 && color.B <= 212)
                color = Color.FromArgb(color.A, Math.Min(255, (int)(color.R * 1.2f)), Math.Min(255, (int)(color.G * 1.2f)), Math.Min(255, (int)(color.B * 1.2f)));
            button.BackColor = color;
            button.ForeColor = color.GetBrightness() < 0.5f ? Color.White : Color.Black;
        }
    }
}
