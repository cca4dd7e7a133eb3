/*
 * Translates TokenType values to localized token names for WPF display and back. Convert maps each
 * of the seven token types to its resource string and returns an empty string for any other value.
 * ConvertBack checks the text against those seven strings in the same order and throws an
 * ArgumentException naming the text when nothing matches.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DStVAssistant.Settings.Resources;

namespace DStVAssistant.Settings.ViewModels
{
    public class TokenTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing requires a boxed TokenType; null or another type throws here instead of
            // reaching the default branch.
            TokenType tokenType = (TokenType)value;
            switch (tokenType)
            {
                case TokenType.PosNumber:
                    return ResNamingSettings.posNumberTokenName;

                case TokenType.ComponentName:
                    return ResNamingSettings.componentNameTokenName;

                case TokenType.PlainText:
                    return ResNamingSettings.plainTextTokenName;

                case TokenType.AssemblyName:
                    return ResNamingSettings.assemblyNameTokenName;

                case TokenType.OrderNumber:
                    return ResNamingSettings.orderNumberTokenName;

                case TokenType.CustomProperty:
                    return ResNamingSettings.customPropertyTokenName;

                case TokenType.BodyName:
                    return ResNamingSettings.bodyNameTokenName;

                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is ordinal and case-sensitive, and the first equal resource string wins. If
            // two token names had identical text, the earlier type would always be returned.
            string tokenName = (string)value;

            if (string.Equals(tokenName, ResNamingSettings.posNumberTokenName))
                return TokenType.PosNumber;

            if (string.Equals(tokenName, ResNamingSettings.componentNameTokenName))
                return TokenType.ComponentName;

            if (string.Equals(tokenName, ResNamingSettings.plainTextTokenName))
                return TokenType.PlainText;

            if (string.Equals(tokenName, ResNamingSettings.assemblyNameTokenName))
                return TokenType.AssemblyName;

            if (string.Equals(tokenName, ResNamingSettings.orderNumberTokenName))
                return TokenType.OrderNumber;

            if (string.Equals(tokenName, ResNamingSettings.customPropertyTokenName))
                return TokenType.CustomProperty;

            if (string.Equals(tokenName, ResNamingSettings.bodyNameTokenName))
                return TokenType.BodyName;

            // The message includes the rejected text, which shows which name could not be mapped.
            throw new ArgumentException("Could not parse value " + tokenName, "value");
        }
    }
}
