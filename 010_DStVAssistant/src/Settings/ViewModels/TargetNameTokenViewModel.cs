/*
 * Represents one token in the user's naming sequence: a TokenType plus a Value string. It converts
 * to and from the stored NamingSettingsItem by mapping the seven ItemType members to the TokenType
 * members of the same name and carrying Value through unchanged. For example, an item of type
 * ComponentName with value "x" becomes a ComponentName token with "x", and ToSettingsItem rebuilds
 * the same pair.
 */
namespace DStVAssistant.Settings.ViewModels
{
    public class TargetNameTokenViewModel
    {
        public TokenType TokenType
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public TargetNameTokenViewModel(TokenType tokenType, string value)
        {
            TokenType = tokenType;
            Value = value;
        }

        /// <summary>
        /// Copies both fields; sharing the Value string is harmless because strings are immutable.
        /// </summary>
        public TargetNameTokenViewModel(TargetNameTokenViewModel model)
        {
            TokenType = model.TokenType;
            Value = model.Value;
        }

        /// <summary>
        /// Starts with an empty string instead of null.
        /// </summary>
        public TargetNameTokenViewModel(TokenType tokenType) : this(tokenType, "") { }

        /// <summary>
        /// The switch pairs the two enums by name and never casts one to the other, so their
        /// numeric orders need not agree.
        /// </summary>
        public TargetNameTokenViewModel(NamingSettingsItem settingsItem)
        {
            switch (settingsItem.Type)
            {
                case NamingSettingsItem.ItemType.PosNumber:
                    TokenType = TokenType.PosNumber;
                    break;

                case NamingSettingsItem.ItemType.ComponentName:
                    TokenType = TokenType.ComponentName;
                    break;

                case NamingSettingsItem.ItemType.PlainText:
                    TokenType = TokenType.PlainText;
                    break;

                case NamingSettingsItem.ItemType.AssemblyName:
                    TokenType = TokenType.AssemblyName;
                    break;

                case NamingSettingsItem.ItemType.OrderNumber:
                    TokenType = TokenType.OrderNumber;
                    break;

                case NamingSettingsItem.ItemType.CustomProperty:
                    TokenType = TokenType.CustomProperty;
                    break;

                case NamingSettingsItem.ItemType.BodyName:
                    TokenType = TokenType.BodyName;
                    break;

                // An ItemType without a matching case becomes PlainText.
                default:
                    TokenType = TokenType.PlainText;
                    break;
            }
            // Value is taken after the switch, so every branch, the fallback included, keeps the
            // stored text.
            Value = settingsItem.Value;
        }

        public NamingSettingsItem ToSettingsItem()
        {
            // PlainText is preset, so a TokenType with no case below is also saved as PlainText. A
            // new token kind therefore needs a case in both this switch and the constructor's.
            NamingSettingsItem.ItemType newItemType = NamingSettingsItem.ItemType.PlainText;
            switch (TokenType)
            {
                case TokenType.PosNumber:
                    newItemType = NamingSettingsItem.ItemType.PosNumber;
                    break;

                case TokenType.ComponentName:
                    newItemType = NamingSettingsItem.ItemType.ComponentName;
                    break;

                case TokenType.PlainText:
                    newItemType = NamingSettingsItem.ItemType.PlainText;
                    break;

                case TokenType.AssemblyName:
                    newItemType = NamingSettingsItem.ItemType.AssemblyName;
                    break;

                case TokenType.OrderNumber:
                    newItemType = NamingSettingsItem.ItemType.OrderNumber;
                    break;

                case TokenType.CustomProperty:
                    newItemType = NamingSettingsItem.ItemType.CustomProperty;
                    break;

                case TokenType.BodyName:
                    newItemType = NamingSettingsItem.ItemType.BodyName;
                    break;
            }
            return new NamingSettingsItem(newItemType, Value);
        }
    }
}
