/*
 * Wraps log4net: Log forwards messages at each level to an ILog for a type or name, and Logs
 * creates those wrappers and loads the configuration. Logs.init writes a default log.conf next to
 * the entry executable when none exists, then configures log4net from that file and watches it for
 * edits. Each Log constructor stores the process ID in log4net's global context, which the layouts
 * print as %property{pid}.
 */
using log4net;
using log4net.Config;
using log4net.Util;
using log4net.Repository.Hierarchy;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace mediaserver.weldelor.log
{
    public class Log
    {
        // members
        private ILog log;

        // constructor
        public Log(Type type)
        {
            log = log4net.LogManager.GetLogger(type);
            GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
        }
        // constructor
        public Log(string name)
        {
            log = log4net.LogManager.GetLogger(name);
            GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Logs msg at Fatal, followed by the stack trace captured at this call, so the caller's
        /// frames appear in the entry.
        /// </summary>
        public void tari(string msg)
        {
            log.Fatal(msg + "\n" + new StackTrace().ToString());
        }

        /// <summary>
        /// Reads the level of the default repository's root logger, e.g. "INFO" under the generated
        /// config; the cast requires that repository to be a log4net Hierarchy.
        /// </summary>
        public String GetLogLevel()
        {
            return ((Hierarchy)LogManager.GetRepository()).Root.Level.ToString();
        }

        // level debug
        public void debug(Object message)
        {
            log.Debug(message);
        }

        // level debug
        public void debugf(String format, params Object[] args)
        {
            log.DebugFormat(format, args);
        }

        // level info
        public void info(Object message)
        {
            log.Info(message);
        }

        // level info
        public void infof(String format, params Object[] args)
        {
            log.InfoFormat(format, args);
        }

        // level warn
        public void warn(Object message)
        {
            log.Warn(message);
        }

        // level warn
        public void warnf(String format, params Object[] args)
        {
            log.WarnFormat(format, args);
        }

        // level error
        public void exception(Exception e)
        {
            // Uses the exception's own Message as the log text and attaches the exception so its
            // stack trace is logged.
            log.Error(e.Message, e);
        }

        // level error
        public void exception(Object message, Exception e)
        {
            log.Error(message, e);
        }

        // level error
        public void error(Object message)
        {
            log.Error(message);
        }

        // level error
        public void errorf(String format, params Object[] args)
        {
            log.ErrorFormat(format, args);
        }

        // level fatal
        public void fatal(Object message)
        {
            log.Fatal(message);
        }

        // level fatal
        public void fatalf(String format, params Object[] args)
        {
            log.FatalFormat(format, args);
        }
    }

    public class Logs
    {
        private static readonly Logs logs = new Logs();

        // constructor
        private Logs() { }
        /// <summary>
        /// The lowercased location of this assembly with "\mediaserver-weldelor.dll" removed; for
        /// example, C:\App\mediaserver-weldelor.dll gives c:\app. If the file name differs, nothing
        /// is removed and the full file path remains.
        /// </summary>
        public static string Path = Assembly.GetExecutingAssembly().Location.ToLower().Replace("\\mediaserver-weldelor.dll", "");
        private static readonly string _logFolderName = "logs";
        /// <summary>
        /// Path plus "logs". init builds its own folder from the entry assembly's directory
        /// instead, which differs from this one when the two assemblies sit in different
        /// directories.
        /// </summary>
        private static readonly string _logFolderPath = System.IO.Path.Combine(Path, _logFolderName);
        public static void init()
        {
            // log.conf is looked for in the entry executable's directory, not in this assembly's
            // directory.
            FileInfo configFile = new FileInfo(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\log.conf");

            // A default is written only when the file is missing; an existing log.conf is never
            // overwritten.
            if (!configFile.Exists)
            {
                // The default config defines a TraceAppender and a RollingFileAppender in the logs
                // folder. The file appender rolls by date and at 100MB, keeps up to 27 backups and
                // names its files from the date pattern; the root level is INFO.
                string[] arrConfig =
                    {
                        "<log4net>"
                    , "  <appender name=\"console\" type=\"log4net.Appender.TraceAppender\">"
                    , "    <layout type=\"log4net.Layout.PatternLayout\">"
                    , "      <conversionPattern value=\"[%date{HH:mm:ss.fff}]&#9;[%property{pid}]&#9;[%-5level]&#9;>> %message %newline\"/>"
                    , "    </layout>"
                    , "  </appender>"
                    , "  <appender name=\"roller-all\" type=\"log4net.Appender.RollingFileAppender\">"
                    , "    <file value=\"" + System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\" +_logFolderName+ "\\\"/>"
                    , "    <rollingStyle value=\"Composite\"/>"
                    , "    <appendToFile value=\"true\"/>"
                    , "    <maxSizeRollBackups value=\"27\"/>"
                    , "    <maximumFileSize value=\"100MB\" />"
                    , "    <staticLogFileName value=\"false\"/>"
                    , "    <datePattern value=\"'mediaserver-all-'yyMMdd'.log'\"/>"
                    , "    <layout type=\"log4net.Layout.PatternLayout\">"
                    , "      <conversionPattern value=\"[%date{HH:mm:ss.fff}]&#9;[%property{pid}]&#9;[%-5level][%logger{1}]&#9;>> %message %newline\"/>"
                    , "    </layout>"
                    , "  </appender>"
                    , "  <root>"
                    , "    <level value=\"INFO\"/>"
                    , "    <appender-ref ref=\"console\"/>"
                    , "    <appender-ref ref=\"roller-all\"/>"
                    , "    <appender-ref ref=\"roller-error\"/>"
                    , "  </root>"
                    , "</log4net>"
                };

                File.WriteAllLines(configFile.FullName, arrConfig);
            }
            // ConfigureAndWatch reconfigures log4net whenever log.conf changes, so edits such as a
            // new level apply while the process runs.
            XmlConfigurator.ConfigureAndWatch(configFile);
        }

        /// <summary>
        /// Each call creates a new wrapper, and each wrapper sets the pid property again.
        /// </summary>
        public static Log GET(Type type)
        {
            return new Log(type);
        }

        public static Log GET(string name)
        {
            return new Log(name);
        }
    }
}
