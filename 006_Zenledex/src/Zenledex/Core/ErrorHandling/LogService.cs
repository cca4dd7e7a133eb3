/*
 * Static wrappers over log4net that prefix each message with the calling member's name, which the
 * compiler fills in through CallerMemberName. Each level has two forms: one writes to LogService's
 * own logger, the other to a logger for the given type. The enabled check always uses LogService's
 * logger, even when writing to the type's logger. The message is built only when that level passes
 * the check.
 */
using log4net;
using System;
using System.Runtime.CompilerServices;

namespace Zenledex.Core.ErrorHandling
{
    /// <summary>
    /// log4net addon to give the possibility to pass the caller name into a log message.
    /// </summary>
    public static class LogService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(LogService));

        /// <summary>
        /// Called from OnStart, Info("Loaded") writes "Caller: OnStart \n\tMessage: Loaded\n\t".
        /// </summary>
        public static void Info(string message, [CallerMemberName] string memberName = "")
        {
            if (log.IsInfoEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                log.Info(fullMessage);
            }
        }

        /// <summary>
        /// type only chooses the target logger's name. Whether anything is written still depends on
        /// LogService's logger configuration.
        /// </summary>
        public static void Info(string message, Type type, [CallerMemberName] string memberName = "")
        {
            if (log.IsInfoEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                LogManager.GetLogger(type).Info(fullMessage);
            }
        }

        public static void Warn(string message, [CallerMemberName] string memberName = "")
        {
            if (log.IsWarnEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                log.Warn(fullMessage);
            }
        }

        public static void Warn(string message, Type type, [CallerMemberName] string memberName = "")
        {
            if (log.IsWarnEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                LogManager.GetLogger(type).Warn(fullMessage);
            }
        }

        public static void Error(string message, [CallerMemberName] string memberName = "")
        {
            if (log.IsErrorEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                log.Error(fullMessage);
            }
        }

        public static void Error(string message, Type type, [CallerMemberName] string memberName = "")
        {
            if (log.IsErrorEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                LogManager.GetLogger(type).Error(fullMessage);
            }
        }

        /// <summary>
        /// Has no caller prefix: message and exception go to log4net unchanged.
        /// </summary>
        public static void Error(string message, Exception e)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(message, e);
            }
        }

        public static void Fatal(string message, [CallerMemberName] string memberName = "")
        {
            if (log.IsFatalEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                log.Fatal(fullMessage);
            }
        }

        public static void Fatal(string message, Type type, [CallerMemberName] string memberName = "")
        {
            if (log.IsFatalEnabled)
            {
                string fullMessage = CreateLogMessage(message, memberName);
                LogManager.GetLogger(type).Fatal(fullMessage);
            }
        }
        
        /// <param name="message">Message with more information or multiple lines.</param>
        /// <param name="memberName">[optional] member name what calls logging.</param>
        /// <returns>Formated log message with member and message.</returns>
        private static string CreateLogMessage(string message, string memberName)
        {
            return "Caller: " + memberName + " \n\tMessage: " + message + "\n\t";
        }
    }
}
