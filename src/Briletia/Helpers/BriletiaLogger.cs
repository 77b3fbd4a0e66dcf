using System;
using UnityEngine;

namespace Briletia.Helpers
{
    /// <summary>
    /// Writes through Debug, each line led by the context's type name, e.g. "<b>InputManager:</b> ".
    /// The context is a component, any object, or a Type.
    /// </summary>
    public static class BriletiaLogger
    {
        #region Log

        public static void LogFormat(object context, string format, params object[] args)
        {
            Debug.Log(Prefix(context) + string.Format(format, args));
        }

        #endregion // Log

        #region Warning

        public static void LogWarning(object context, string message)
        {
            Debug.LogWarning(Prefix(context) + message);
        }

        public static void LogWarningFormat(object context, string format, params object[] args)
        {
            LogWarning(context, string.Format(format, args));
        }

        #endregion // Warning

        #region Error

        public static void LogError(object context, string message)
        {
            Debug.LogError(Prefix(context) + message);
        }

        public static void LogErrorFormat(object context, string format, params object[] args)
        {
            LogError(context, string.Format(format, args));
        }

        /// <summary>
        /// Same as LogError.
        /// </summary>
        public static void Error(object context, string message)
        {
            LogError(context, message);
        }

        /// <summary>
        /// Same as LogErrorFormat.
        /// </summary>
        public static void ErrorFormat(object context, string format, params object[] args)
        {
            LogErrorFormat(context, format, args);
        }

        #endregion // Error

        private static string Prefix(object context)
        {
            Type type = context as Type ?? context.GetType();
            return "<b>" + type.Name + ":</b> ";
        }
    }
}
