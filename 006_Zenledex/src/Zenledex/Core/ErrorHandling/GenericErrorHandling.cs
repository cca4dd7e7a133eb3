/*
 * Wraps add-in calls so their exceptions are logged and turned into user feedback instead of
 * escaping. InvokeAction and InvokeFuncOrDefault trace start and end at Info level. Both send
 * UserInfoException to a bubble tooltip and every other exception to the Messenger as an error
 * report; the function variant then returns resultOnError. BuildExceptionMessage appends key/value
 * context lines to an exception message.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Zenledex.Core.Wrapper;

namespace Zenledex.Core.ErrorHandling
{
    public static class GenericErrorHandling
    {
        /// <summary>
        /// Public, so other code can share this logger, which also writes the start and end traces.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(typeof(GenericErrorHandling));

        /// <summary>
        /// Expected, user-facing conditions: logged at Info only, with no error report.
        /// </summary>
        private static void HandleUserInfoException(UserInfoException userInfo)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(userInfo.Message);
            }

            userInfo.ShowBubbleToolTip();
        }

        private static void HandleException(Messenger messenger, Exception exception)
        {
            // Rethrown so that it escapes the wrapper rather than being logged and reported.
            if (exception is StackOverflowException so)
            {
                throw so;
            }

            log.Error(exception.Message, exception);
            messenger.SendErrorReport(exception);
        }

        /// <summary>
        /// UserInfoException is caught first; otherwise the general Exception clause would take it.
        /// </summary>
        public static void InvokeAction(Messenger messenger, Action action)
        {
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("Start Method " + action.Method.Name + " of " + action.Method.DeclaringType.Name);
                }

                action.Invoke();
            }
            catch (UserInfoException userInfo)
            {
                HandleUserInfoException(userInfo);
            }
            catch (Exception exception)
            {
                HandleException(messenger, exception);
            }
            finally
            {
                // finally runs after success, after both handlers and after a rethrow, so every
                // start trace gets an end trace.
                if (log.IsInfoEnabled)
                {
                    log.Info("End Method $" + action.Method.Name + " of " + action.Method.DeclaringType.Name);
                }
            }
        }

        /// <summary>
        /// Returns func's value, or resultOnError (default(T) unless given) after either handled
        /// exception. A rethrown StackOverflowException still propagates.
        /// </summary>
        public static T InvokeFuncOrDefault<T>(Messenger messenger, Func<T> func, T resultOnError = default(T))
        {
            try
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("Start Method $" + func.Method.Name + " of " + func.Method.DeclaringType.Name);
                }

                return func.Invoke();
            }
            catch (UserInfoException userInfo)
            {
                HandleUserInfoException(userInfo);
                return resultOnError;
            }
            catch (Exception exception)
            {
                HandleException(messenger, exception);
                return resultOnError;
            }
            finally
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("End Method $" + func.Method.Name + " of " + func.Method.DeclaringType.Name);
                }
            }
        }

        /// <summary>
        /// BuildExceptionMessage("Load failed", ("path", "a.sld"), ("count", 3)) yields "Load
        /// failed\n\tpath = a.sld\n\tcount = 3". The invariant culture keeps numbers the same under
        /// any user locale, and no parameters returns baseMessage unchanged.
        /// </summary>
        public static string BuildExceptionMessage(string baseMessage, params (string key, object value)[] parameters)
        {
            StringBuilder sb = new StringBuilder(baseMessage);
            foreach ((string key, object value) in parameters)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture,"\n\t{0} = {1}", key, value));
            }

            return sb.ToString();
        }
    }
}
