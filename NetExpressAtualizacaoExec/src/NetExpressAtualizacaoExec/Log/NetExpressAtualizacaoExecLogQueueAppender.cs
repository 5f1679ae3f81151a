/*
 * A LorneDex appender that formats each log entry into a single text line and adds it to the
 * shared NetExpressLogQueue. Creating the appender starts
 * NetExpressAtualizacaoExecLogQueueGravador, and Dispose stops it, so the queue writer runs for as
 * long as the appender is alive.
 */
using System;
using System.Linq;
using NetExpressUpdaterUtil.Log;
using LorneDex.appends;
using LorneDex;

namespace NetExpressAtualizacaoExec.Log
{
    public class NetExpressAtualizacaoExecLogQueueAppender : Appender , IDisposable
    {
        public NetExpressAtualizacaoExecLogQueueAppender()
        {
            NetExpressAtualizacaoExecLogQueueGravador.Instance.Play();
        }

        public bool Append(string texto)
        {
            NetExpressLogQueue.Instance.Add(texto);
            return true;
        }

        /// <summary>
        /// Builds "date [Classe] [Funcao] [Usuario] [linha:N] - Mensagem" and skips any part that
        /// is empty; a NumeroLinha of -1 means no line number. Classe, Funcao, Usuario and Mensagem
        /// must be non-null, because their Length is read.
        /// </summary>
        public bool Append(LogInfo log)
        {
            string texto = "";
            texto = texto + dateFormat(log.Time) + " ";
            if (log.Classe.Length > 0)
            {
                texto = texto + "[" + log.Classe + "]" + " ";
            }
            if (log.Funcao.Length > 0)
            {
                texto = texto + " [" + log.Funcao + "]" + " ";
            }
            if (log.Usuario.Length > 0)
            {
                texto = texto + " [" + log.Usuario + "]" + " ";
            }
            if (log.NumeroLinha != -1)
            {
                texto = texto + "[linha:" + log.NumeroLinha + "]" + " ";
            }
            if (log.Mensagem.Length > 0)
            {
                texto = texto + " - " + log.Mensagem;
            }
            if (log.Excecao != null)
            {
                // The exception message and stack trace are added between markers on the same
                // entry.
                texto = texto + " [<<<<<<<<<<EXCECAO>>>>>>>>>>]" + " MENSAGEM: " + log.Excecao.Message + " TRACE:" + log.Excecao.StackTrace + " [<<<<<<<<<<FIM EXCECAO>>>>>>>>>>]";
            }
            // Hands the finished text to the string overload, which enqueues it.
            this.Append(texto);
            return true;
        }

        /// <summary>
        /// Produces day/month/year followed by 24-hour time with milliseconds; the year is not
        /// padded.
        /// </summary>
        private String dateFormat(DateTime time)
        {
            String ret;
            ret = formataDoisDigitos(time.Day);
            ret = ret + "/" + formataDoisDigitos(time.Month);
            ret = ret + "/" + time.Year;
            ret = ret + " " + formataDoisDigitos(time.Hour);
            ret = ret + ":" + formataDoisDigitos(time.Minute);
            ret = ret + ":" + formataDoisDigitos(time.Second);
            ret = ret + "." + formataTresDigitos(time.Millisecond);
            return ret;
        }

        /// <summary>
        /// Pads values below 10 with one zero: 7 becomes "07" and 12 stays "12".
        /// </summary>
        private String formataDoisDigitos(int valor)
        {
            if (valor < 10)
            {
                return "0" + valor;
            }else
                return valor + "";
        }

        private String formataTresDigitos(int valor)
        {
            // 5 becomes "005", 45 becomes "045" and 123 stays "123".
            if (valor < 10)
            {
                return "00" + valor;
            }
            else if (valor < 100)
            {
                return "0" + valor;
            }
            else
                return valor + "";
        }

        public void Dispose()
        {
            NetExpressAtualizacaoExecLogQueueGravador.Instance.Stop();
        }
    }
}
