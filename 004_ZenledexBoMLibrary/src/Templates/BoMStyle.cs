/*
 * Turns a template's style element into three tuples, for header, group and entry rows. Each tuple
 * holds a font style, a border and a font size; the header tuple adds a background, and the group
 * tuple adds an integer offset. Missing Header, Group or Entry elements raise ArgumentException.
 * Background and border names are matched against the nested enums without regard to case.
 */
using System;
using System.Xml.Linq;

namespace Zenledex.BoMLibrary.Templates
{
    internal class BoMStyle
    {
        internal readonly (FontStyle, Background, BorderStyle, uint) HeaderStyle;
        internal readonly (FontStyle, BorderStyle, int, uint) GroupStyle;
        internal readonly (FontStyle, BorderStyle, uint) EntityStyle;

        internal BoMStyle(XElement styleElement)
        {
            if (styleElement == null) { throw new ArgumentNullException(nameof(styleElement)); }
            XNamespace ns = TemplateParser.NSpace;
            XElement headerElement = styleElement.Element(ns + "Header") ?? throw new ArgumentException("Could not find Header-Element", nameof(styleElement));
            XElement groupElement = styleElement.Element(ns + "Group") ?? throw new ArgumentException("Could not find Group-Element", nameof(styleElement));
            XElement entryElement = styleElement.Element(ns + "Entry") ?? throw new ArgumentException("Could not find Entry-Element", nameof(styleElement));
            // Enum.Parse throws on a name outside the enum, so a Border of "Dotted" fails. "grey"
            // still matches Grey because ignoreCase is true.
            HeaderStyle = (ParseFont(headerElement.Element(ns + "Font"), out uint hFontSize), (Background)Enum.Parse(typeof(Background), headerElement.Element(ns + "Background").Value, true), (BorderStyle)Enum.Parse(typeof(BorderStyle), headerElement.Element(ns + "Border").Value, true), hFontSize);
            // int.Parse uses the current culture and throws on a non-integer Offset.
            GroupStyle = (ParseFont(groupElement.Element(ns + "Font"), out uint gFontSize), (BorderStyle)Enum.Parse(typeof(BorderStyle), groupElement.Element(ns + "Border").Value, true), int.Parse(groupElement.Element(ns+ "Offset").Value), gFontSize);
            EntityStyle = (ParseFont(entryElement.Element(ns + "Font"), out uint eFontSize), (BorderStyle)Enum.Parse(typeof(BorderStyle), entryElement.Element(ns + "Border").Value, true),eFontSize);
        }

        internal static FontStyle ParseFont(XElement fontElement, out uint fontSize)
        {
            FontStyle result = FontStyle.None;
            // Each child of Font whose local name exactly matches a FontStyle member is OR-ed in.
            // For example, <Bold/> and <Underline/> give Bold | Underline (5). Unknown or
            // differently cased names such as <bold/> are ignored.
            foreach (XElement setting in fontElement.Elements())
            {
                if(Enum.TryParse<FontStyle>(setting.Name.LocalName, out FontStyle parsedSetting))
                {
                    result |= parsedSetting;
                }
            }
            // A missing or non-numeric size attribute falls back to 10. The attribute is looked up
            // without a namespace.
            if( !uint.TryParse(fontElement.Attribute("size")?.Value, out fontSize))
            {
                fontSize = 10;
            }
            return result;
        }

        /// <summary>
        /// Values are powers of two, so styles combine bitwise.
        /// </summary>
        [Flags]
        internal enum FontStyle
        {
            None = 0,
            Bold = 1,
            Italic = 2,
            Underline = 4
        }
        internal enum Background
        {
            White = 0,
            Grey = 1
        }
        internal enum BorderStyle
        {
            None = 0,
            Thin = 1,
            Medium = 2,
            Thick = 3
        }
    }
}
