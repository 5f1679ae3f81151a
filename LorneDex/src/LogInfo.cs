/*
 * Carries the context of one log entry (class name, function, user, line number, message,
 * exception, level and time) and hands itself to a Logger, which filters by level and passes this
 * same object to its appenders. Callers keep one instance and call log repeatedly. Each call
 * overwrites the time, message and level before dispatch, so appenders see the values of the
 * latest call. Funcao, Usuario, NumeroLinha and the exception are not touched by log, so they keep
 * whatever was last set and are reported on every later call.
 */
using System;

namespace LorneDex
{
    public class LogInfo
    {
        private DateTime _time;
        private String _classe = "";
        private String _funcao = "";
        private String _usuario = "";
        private int _numeroLinha = -1;
        String _mensagem = "";
        Exception _excecao;
        Logger _logger;
        LogLevel _level;
        /// <summary>
        /// Set while the logger's own failure is being reported, so a logger that keeps throwing
        /// cannot make log recurse without end.
        /// </summary>
        bool _registrandoFalha;
        public LogInfo(Logger logger, string classe) { _logger = logger; this._classe = classe; }
        /// <summary>
        /// Classe becomes the runtime type's short name, without namespace; a null obj throws here.
        /// </summary>
        public LogInfo(Logger logger, Object obj)
        {
            _logger = logger;
            _classe = obj.GetType().Name;
        }
        /// <summary>
        /// Reuses the level of the previous call. Before any call _level is DEBUG, the enum's zero
        /// value, and after a logger failure has been reported it is DEBUG too.
        /// </summary>
        public void log(String mensagem)
        {
            this.log(mensagem, _level);

        }
        public void log(String mensagem, LogLevel level)
        {
            _time = DateTime.Now;
            _mensagem = mensagem;
            _level = level;
            try
            {
                // A level outside the five named values matches no case, so it is stored but
                // nothing is written.
                switch (level)
                {
                    case LogLevel.DEBUG:
                        _logger.Debug(this);
                        break;
                    case LogLevel.INFO:
                        _logger.Info(this);
                        break;
                    case LogLevel.WARN:
                        _logger.Warn(this);
                        break;
                    case LogLevel.ERROR:
                        _logger.Error(this);
                        break;
                    case LogLevel.FATAL:
                        _logger.Fatal(this);
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception from the logger is logged once at DEBUG; if that call also throws,
                // it is dropped.
                if (!_registrandoFalha)
                {
                    _registrandoFalha = true;
                    // This nested call overwrites _mensagem and _level with the exception text and
                    // DEBUG, and it reaches the appenders only when the logger's level is DEBUG.
                    this.log(ex.ToString(), LogLevel.DEBUG);
                    _registrandoFalha = false;
                }
            }
        }
        public void log(String mensagem, LogLevel level, Exception ex)
        {
            // The exception stays on the instance and is written by later calls too, until Excecao
            // is set again.
            this._excecao = ex;
            this.log(mensagem, level);
        }
        public DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }
        public string Classe
        {
            get
            {
                return _classe;
            }
            set
            {
                _classe = value;
            }
        }

        public string Funcao
        {
            get
            {
                return _funcao;
            }
            set
            {
                _funcao = value;
            }
        }

        public string Usuario
        {
            get
            {
                return _usuario;
            }
            set
            {
                _usuario = value;
            }
        }

        public int NumeroLinha
        {
            get
            {
                return _numeroLinha;
            }
            set
            {
                _numeroLinha = value;
            }
        }

        public string Mensagem
        {
            get
            {
                return _mensagem;
            }
            set
            {
                _mensagem = value;
            }
        }

        public Exception Excecao
        {
            get
            {
                return _excecao;
            }
            set
            {
                _excecao = value;
            }
        }

        public LogLevel Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Any value outside the enum falls back to "INFO", so this text can differ from the level
        /// used for filtering.
        /// </summary>
        public String GetLevelString()
        {
            String logLevel = "";
            switch (this.Level)
            {
                case LogLevel.DEBUG:
                    logLevel = "DEBUG";
                    break;
                case LogLevel.INFO:
                    logLevel = "INFO";
                    break;
                case LogLevel.WARN:
                    logLevel = "WARN";
                    break;
                case LogLevel.ERROR:
                    logLevel = "ERROR";
                    break;
                case LogLevel.FATAL:
                    logLevel = "FATAL";
                    break;
                default:
                    logLevel = "INFO";
                    break;
            }
            return logLevel;
        }
    }
}
