/*
 * Sets up log4net for the process from a log.conf file next to the entry executable, writing a
 * default configuration there first when none exists. init should run before loggers write, since
 * it loads that configuration and watches the file for edits. GET hands out Logger wrappers by
 * type or by name, and they share the log4net repository that init configures.
 */
using log4net.Config;
using System;
using System.IO;
using System.Reflection;

namespace Library.Logger
{
    public class LogConfig
    {
        private static readonly LogConfig logs = new LogConfig();
        static string path;

        static string logFolderName;
        static string logFolderPath;

        public static void init()
        {

            logFolderName = "logs";
            // Lowercases the executing assembly's full path and strips a trailing \logger.dll to
            // get the folder the library loads from; if the file has another name, the whole path
            // stays.
            path = Assembly.GetExecutingAssembly().Location.ToLower().Replace(@"\logger.dll", "");
            logFolderPath = Path.Combine(path, logFolderName);

            // The config file sits beside the entry executable, not the logger library, so each
            // host application has its own log.conf.
            FileInfo config = new FileInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\log.conf");
            // An existing file is left untouched, so hand edits survive restarts; only a missing
            // file gets the defaults.
            if(!config.Exists)
            {
                // Default setup: INFO and above goes to trace output and to an all-levels rolling
                // file, and ERROR through FATAL also goes to a separate error file. File names
                // come from the yyMMdd date pattern inside the logs folder. Composite rolling
                // splits by date and by size: 100MB with 27 backups for the all-levels file, and
                // 10MB with 30 backups for errors.
                string[] strArray = new string[]
                {
                    "<log4net>",
                    "  <appender name=\"console\" type=\"log4net.Appender.TraceAppender\">",
                    "    <layout type=\"log4net.Layout.PatternLayout\">",
                    "      <conversionPattern value=\"[%date{HH:mm:ss.fff}]&#9;[%property{pid}]&#9;[%-5level]&#9;>> %message %newline\"/>",
                    "    </layout>",
                    "  </appender>",
                    "  <appender name=\"roller-all\" type=\"log4net.Appender.RollingFileAppender\">",
                    "    <file value=\"" + Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\" + logFolderName + "\\\"/>",
                    "    <rollingStyle value=\"Composite\"/>",
                    "    <appendToFile value=\"true\"/>",
                    "    <maxSizeRollBackups value=\"27\"/>",
                    "    <maximumFileSize value=\"100MB\" />",
                    "    <staticLogFileName value=\"false\"/>",
                    "    <datePattern value=\"'sunapiserver-all-'yyMMdd'.log'\"/>",
                    "    <layout type=\"log4net.Layout.PatternLayout\">",
                    "      <conversionPattern value=\"[%date{HH:mm:ss.fff}]&#9;[%property{pid}]&#9;[%-5level][%logger{1}]&#9;>> %message %newline\"/>",
                    "    </layout>",
                    "  </appender>",
                    "  <appender name=\"roller-error\" type=\"log4net.Appender.RollingFileAppender\">",
                    "    <filter type=\"log4net.Filter.LevelRangeFilter\">",
                    "      <param name=\"LevelMin\" value=\"ERROR\"/>",
                    "      <param name=\"LevelMax\" value=\"FATAL\"/>",
                    "    </filter>",
                    "    <file value=\"" + Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\" + logFolderName + "\\\"/>",
                    "    <rollingStyle value=\"Composite\"/>",
                    "    <appendToFile value=\"true\"/>",
                    "    <maxSizeRollBackups value=\"30\"/>",
                    "    <maximumFileSize value=\"10MB\" />",
                    "    <staticLogFileName value=\"false\"/>",
                    "    <datePattern value=\"'sunapiserver-error-'yyMMdd'.log'\"/>",
                    "    <layout type=\"log4net.Layout.PatternLayout\">",
                    "      <conversionPattern value=\"[%date{HH:mm:ss.fff}]&#9;[%property{pid}]&#9;[%-5level][%logger{1}]&#9;>> %message %newline\"/>",
                    "    </layout>",
                    "  </appender>",
                    "  <root>",
                    "    <level value=\"INFO\"/>",
                    "    <appender-ref ref=\"console\"/>",
                    "    <appender-ref ref=\"roller-all\"/>",
                    "    <appender-ref ref=\"roller-error\"/>",
                    "  </root>",
                    "</log4net>"

                };

                File.WriteAllLines(config.FullName, strArray);
            }

            // ConfigureAndWatch reloads the configuration whenever log.conf changes, so level
            // edits apply without a restart.
            XmlConfigurator.ConfigureAndWatch(config);
        }

        /// <summary>
        /// Each call returns a new wrapper, but the log4net logger underneath is the same for the
        /// same type.
        /// </summary>
        public static Logger GET(Type type)
        {
            return new Logger(type);
        }

        public static Logger GET(string name)
        {
            return new Logger(name);
        }
    }
}
