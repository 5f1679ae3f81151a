/*
 * Filters log requests by a minimum level and forwards each passing message, either plain text or
 * a LogInfo, to the registered appenders in the order they were added. The level defaults to FATAL
 * and can come from a constructor argument, from SetLevel, or from the static settings ConfigLog
 * loads from XML. The configuration-driven constructors also attach a FileAppender for the
 * configured path. Appenders' bool results are not checked, and an exception thrown by an appender
 * leaves the loop and reaches the caller.
 */
using System;
using System.Collections.Generic;
namespace LorneDex
{
    public class Logger
    {

        public const int DEBUG = 1;
        public const int INFO = 2;
        public const int WARN = 3;
        public const int ERROR = 4;
        public const int FATAL = 5;
        /// <summary>
        /// Shared by all level methods; after ClearAppenders nothing is written until AddAppender
        /// is called.
        /// </summary>
        List<appends.Appender> _appenders;
        public Logger() { _appenders = new List<appends.Appender>(); }

        /// <summary>
        /// Reads the static values ConfigLog holds, so a ConfigLog(string) must have run earlier;
        /// if none has, the level string is null and SetLevel picks DEBUG.
        /// </summary>
        public Logger(int i)
        {
            _appenders = new List<appends.Appender>();
            SetLevel(Util.ConfigLog.getLogLevel());
            appends.FileAppender appender = new appends.FileAppender(Util.ConfigLog.getEndLog());
            _appenders.Add(appender);
        }

        public Logger(string end)
        {
            // Constructed only for its side effect of filling ConfigLog's static fields, which the
            // next lines read, so this order must stay.
            new Util.ConfigLog(end);
            _appenders = new List<appends.Appender>();
            SetLevel(Util.ConfigLog.getLogLevel());
            appends.FileAppender appender = new appends.FileAppender(Util.ConfigLog.getEndLog());
            _appenders.Add(appender);
        }
        /// <summary>
        /// As a field initializer it applies in every constructor before the body runs, whatever
        /// its position in the class.
        /// </summary>
        LogLevel _level = LogLevel.FATAL;
        public Logger(appends.Appender appender)
        {
            _appenders = new List<appends.Appender>();
            _appenders.Add(appender);
        }

        public Logger(appends.Appender appender, LogLevel level)
        {
            _appenders = new List<appends.Appender>();
            _appenders.Add(appender);
            _level = level;
        }

        public Logger(appends.Appender appender, String level)
        {
            _appenders = new List<appends.Appender>();
            _appenders.Add(appender);
            SetLevel(level);

        }
        public void SetLevel(LogLevel level)
        {
            _level = level;
        }

        public LogLevel GetLogLevel()
        {
            return _level;
        }
        /// <summary>
        /// Null becomes DEBUG and matching ignores case. A name that is none of the five leaves the
        /// level unchanged: new Logger(appender, "verbose") keeps the default FATAL.
        /// </summary>
        public void SetLevel(String level)
        {
            if (level == null) level = "DEBUG";
            string levelName = level.ToUpper();
            if (levelName.Equals("DEBUG"))
            {
                _level = LogLevel.DEBUG;
                return;
            }
            if (levelName.Equals("INFO"))
            {
                _level = LogLevel.INFO;
                return;
            }
            if (levelName.Equals("WARN"))
            {
                _level = LogLevel.WARN;
                return;
            }
            if (levelName.Equals("ERROR"))
            {
                _level = LogLevel.ERROR;
                return;
            }
            if (levelName.Equals("FATAL"))
            {
                _level = LogLevel.FATAL;
                return;
            }
        }
        public void Debug(string message)
        {
            // Same result as _level <= DEBUG, since DEBUG is the lowest level.
            if (LogLevel.DEBUG == _level)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(message);
                }
            }
        }

        public void Debug(LogInfo log)
        {
            if (LogLevel.DEBUG == _level)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(log);
                }
            }
        }
        public void Info(string message)
        {
            // A message passes when the logger's level is at or below the message's. With the
            // level set to WARN, Info is dropped, while Warn, Error and Fatal are written.
            if (_level <= LogLevel.INFO)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(message);
                }
            }
        }

        public void Info(LogInfo log)
        {
            if (_level <= LogLevel.INFO)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(log);
                }
            }
        }

        public void Warn(string message)
        {
            if (_level <= LogLevel.WARN)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(message);
                }
            }
        }

        public void Warn(LogInfo log)
        {
            if (_level <= LogLevel.WARN)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(log);
                }
            }
        }

        public void Error(string message)
        {
            if (_level <= LogLevel.ERROR)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(message);
                }
            }
        }

        public void Error(LogInfo log)
        {
            if (_level <= LogLevel.ERROR)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(log);
                }
            }
        }

        public void Fatal(string message)
        {
            // True for each of the five named levels, so Fatal messages are written whatever the
            // level.
            if (_level <= LogLevel.FATAL)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(message);
                }
            }
        }

        public void Fatal(LogInfo log)
        {
            if (_level <= LogLevel.FATAL)
            {
                foreach (LorneDex.appends.Appender appender in _appenders)
                {
                    appender.Append(log);
                }
            }
        }
        /// <summary>
        /// Appenders run in insertion order, so one added here runs after any added by a
        /// constructor.
        /// </summary>
        public void AddAppender(appends.Appender appender)
        {
            _appenders.Add(appender);
        }

        public void ClearAppenders()
        {
            lock (_appenders)
            {
                _appenders.Clear();
            }
        }
    }
}
