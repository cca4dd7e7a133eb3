/*
 * Converts a material color between a ColorProperties value and the nine-element double array the
 * CAD API uses. Either form can be passed in through a constructor, and GetApiColor builds the
 * array from the held ColorProperties. The first three slots are the red, green and blue channels
 * scaled to the range 0 to 1. The remaining six lighting values are copied across unchanged in
 * both directions.
 */
using System;
using Zenledex.Core.Params;
using Zenledex.Core.Sw.Resources;

namespace Zenledex.Core.Sw.Internal
{
    internal class SwColorProperties
    {
        internal ColorProperties ColorProperties { get; }

        internal SwColorProperties(ColorProperties colorProperties)
        {
            ColorProperties = colorProperties ?? throw new ArgumentNullException(nameof(colorProperties));
        }

        internal SwColorProperties(double[] apiColor)
        {
            if (apiColor == null)
            {
                throw new ArgumentNullException(nameof(apiColor));
            }

            // The array must have exactly nine slots: three color channels first, then six
            // lighting values in fixed order.
            if (apiColor.Length != 9)
            {
                throw new ArgumentException(InternalStrings.ColorDataInvalid, nameof(apiColor));
            }
            try
            {
                // Each channel is multiplied by 255 and truncated to a byte. For example, 0.5
                // becomes 127.5 and then 127.
                ColorProperties = new ColorProperties
                {
                    Red = (byte)(apiColor[0] * 255.0),
                    Green = (byte)(apiColor[1] * 255.0),
                    Blue = (byte)(apiColor[2] * 255.0),
                    Ambient = apiColor[3],
                    ReflectDiffuse = apiColor[4],
                    ReflectSpecular = apiColor[5],
                    ReflectShiny = apiColor[6],
                    Transparent = apiColor[7],
                    Emission = apiColor[8],
                };
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // An ArgumentOutOfRangeException raised while building the value is rethrown as
                // ArgumentException with the color-data message.
                throw new ArgumentException(InternalStrings.ColorDataInvalid, ex);
            }
        }

        internal double[] GetApiColor()
        {
            var color = new double[9];
            // Dividing by 255.0 maps a byte back into 0 to 1. A round trip can drift: 127 gives
            // about 0.498, not the 0.5 that was read in.
            color[0] = ColorProperties.Red / 255.0;
            color[1] = ColorProperties.Green / 255.0;
            color[2] = ColorProperties.Blue / 255.0;
            color[3] = ColorProperties.Ambient;
            color[4] = ColorProperties.ReflectDiffuse;
            color[5] = ColorProperties.ReflectSpecular;
            color[6] = ColorProperties.ReflectShiny;
            color[7] = ColorProperties.Transparent;
            color[8] = ColorProperties.Emission;
            return color;
        }
    }
}
