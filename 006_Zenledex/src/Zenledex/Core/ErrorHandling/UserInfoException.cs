/*
 * Exception that carries a title alongside its message. Creating one logs both at info level, and
 * ShowBubbleToolTip later passes the same pair to the messenger's bubble tooltip.
 */
using System;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.ErrorHandling {
    [Serializable]
    public class UserInfoException : Exception {
        public readonly string Title;

        public UserInfoException(string title, string message) : base(message) {
            this.Title = title;
            LogService.Info(title + " " + message, typeof(UserInfoException), ".ctor");
        }

        public void ShowBubbleToolTip() {
            Messenger.ShowBubbleTooltip(this.Title, this.Message);
        }
    }
}
