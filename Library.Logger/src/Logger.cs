/*
 * Wraps a log4net logger with short level methods; the f variants pass a format string and its
 * arguments to log4net's Format calls.
 */
using log4net;
using System;
using System.Diagnostics;

namespace Library.Logger
{
    public class Logger
    {
        private ILog log;

        public Logger(Type type)
        {
            log = LogManager.GetLogger(type);
            // Stores the process id in log4net's global context, where the %property{pid} layout
            // pattern reads it; each constructor writes the same value again.
            log4net.GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
        }
        public static Logger GET(Type type)
        {
            return new Logger(type);
        }

        public Logger(string name) 
        {
            log = LogManager.GetLogger(name);
            log4net.GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Reads the root logger's level from the default repository, for example INFO under the
        /// default log.conf; the cast expects that repository to be a Hierarchy.
        /// </summary>
        public string GetLogLevel() => ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level.ToString();

        public void Debug(object message) => log.Debug(message);
        public void Debugf(string format, params object[] args) => log.DebugFormat(format, args);
        
        public void Info(object message) => log.Info(message);
        public void Infof(string format, params object[] args) => log.InfoFormat(format, args);
        
        public void Warn(object message) => log.Warn(message);
        public void Warnf(string format, params object[] args) => log.WarnFormat(format, args);
        
        /// <summary>
        /// Logs at Error level with the exception's message as the text and the exception attached
        /// for its stack trace.
        /// </summary>
        public void Exception(Exception e) => log.Error(e.Message, e);
        public void Exception(object message, Exception e) => log.Error(message, e);
        
        public void Error(object message) => log.Error(message);
        public void Errorf(string format, params object[] args) => log.ErrorFormat(format, args);

        public void Fatal(object message) => log.Fatal(message);
        public void Fatalf(string format, params object[] args) => log.FatalFormat(format, args);
    }
}
