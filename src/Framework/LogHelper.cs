using System;
using System.IO;

namespace Common.Log
{
    public enum PathEnum
    {
        ImageEngine,
    }

    public enum ErrLevel
    {
        Error,
    }

    /// <summary>
    /// 日志内容
    /// </summary>
    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public ErrLevel ErrLevel { get; set; }

        /// <summary>
        /// The log file that the line goes to.
        /// </summary>
        public PathEnum FileNamePath { get; set; }
    }

    public static class LogHelper
    {
        private static readonly object locker = new object();

        /// <summary>
        /// Appends one line to Log/{FileNamePath}.log beside the running program.
        /// </summary>
        public static void WriteLog(MsgInfo msg)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            string line = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), msg.ErrLevel, msg.Caption, msg.Content);
            lock (locker)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, msg.FileNamePath + ".log"), line + Environment.NewLine);
            }
        }
    }
}
