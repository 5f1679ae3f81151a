/*
 * Reads the log level and log file path from a ConfigLog.xml in a given folder and keeps them in
 * static fields, which Logger reads through the static getters. Because the fields are static, the
 * last ConfigLog(string) to run decides what every later Logger sees.
 */
using System;
using System.Xml;
namespace LorneDex
{
    namespace Util
    {
        public class ConfigLog
        {
            static String endDocXml;
            static String logLevel;
            static String endLog;
            /*
             EXEMPLO:
             * <ConfigLog>
	            <LogLevel>INFO</LogLevel>
	            <EndLog>\Logs\log.log</EndLog>
            </ConfigLog>
             */
            public ConfigLog()
            {

            }

            /// <summary>
            /// A missing or unreadable file falls back to built-in defaults. The final path is the
            /// folder plus EndLog: "C:\App" with "\Logs\log.log" gives "C:\App\Logs\log.log".
            /// </summary>
            public ConfigLog(String end)
            {
                endDocXml = end + @"\ConfigLog.xml";
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                try
                {
                    xml.Load(endDocXml);
                }
                catch (Exception)
                {
                    xml.LoadXml("<ConfigLog><LogLevel>INFO</LogLevel><EndLog>\\Logs\\log.log</EndLog></ConfigLog>");
                }
                try
                {
                    // A setting missing from the file takes its value from the fallback above.
                    logLevel = xml.SelectSingleNode("//LogLevel")?.InnerText ?? "INFO";
                    endLog = xml.SelectSingleNode("//EndLog")?.InnerText ?? "\\Logs\\log.log";
                }
                catch { };

                endLog = end + endLog;
            }
            public static String getLogLevel()
            {
                return logLevel;
            }
            public static String getEndLog()
            {
                return endLog;
            }

            /// <summary>
            /// Rewrites LogLevel in the file last loaded, without changing the static logLevel or
            /// any Logger's level. It throws if no path was set, the file is missing, or it has no
            /// LogLevel element.
            /// </summary>
            public void AtualizaLogLevel(String level)
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(endDocXml);
                xml.SelectSingleNode("//LogLevel").InnerText = level;
                xml.Save(endDocXml);
            }
        }
    }
}
