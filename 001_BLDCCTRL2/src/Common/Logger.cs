/*
 * Static front end over two named log4net loggers, one for information and one for errors; each
 * call checks the logger's level before writing.
 */
using log4net;
using System;
using System.Windows;

namespace BLDC_CTRL2.Common
{
    /// <summary>
    /// 日志记录
    /// </summary>
    public class Logger
    {
        private static readonly log4net.ILog loginfo = LogManager.GetLogger("loginfo");
        private static readonly log4net.ILog logerror = log4net.LogManager.GetLogger("logerror");

        public static void WriteInfo(string info)
        {
            if (loginfo.IsInfoEnabled)
                loginfo.Info(info);
        }
        public static void WriteError(string error)
        {
            if (logerror.IsErrorEnabled)
                logerror.Error(error);
        }

        /// <summary>
        /// Overload that passes the exception to log4net along with the message.
        /// </summary>
        public static void WriteError(string info, Exception ex)
        {
            if (logerror.IsErrorEnabled)
                logerror.Error(info, ex);
        }
    }
}
