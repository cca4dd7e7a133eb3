/*
 * Represents a naming token type offered in the source palette; it carries only its TokenType.
 */
using System.Collections.Generic;
using System.Linq;

namespace DStVAssistant.Settings.ViewModels
{
    public class SourceNameTokenViewModel
    {
        public TokenType TokenType
        {
            get;
            set;
        }

        public SourceNameTokenViewModel(TokenType tokenType)
        {
            TokenType = tokenType;
        }

        public SourceNameTokenViewModel(SourceNameTokenViewModel model)
        {
            TokenType = model.TokenType;
        }

        /// <summary>
        /// Enum.GetValues yields values ordered by their underlying number, giving one token per
        /// value. The Select is lazy, so each enumeration builds new instances.
        /// </summary>
        public static IEnumerable<SourceNameTokenViewModel> GetEmptyTokens()
        {
            return ((TokenType[])System.Enum.GetValues(typeof(TokenType))).Select(type => new SourceNameTokenViewModel(type));
        }
    }
}
