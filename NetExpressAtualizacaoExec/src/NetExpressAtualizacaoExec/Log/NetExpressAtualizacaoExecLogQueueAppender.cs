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
                texto = texto + " [<<<<<<<<<<EXCECAO>>>>>>>>>>]" + " MENSAGEM: " + log.Excecao.Message + " TRACE:" + log.Excecao.StackTrace + " [<<<<<<<<<<FIM EXCECAO>>>>>>>>>>]";
            }
            bool ret = this.Append(texto);
            return true;
        }

        private String dateFormat(DateTime time)
        {
            String ret;
            ret = dayFormat(time.Day);
            ret = ret + "/" + dayFormat(time.Month);
            ret = ret + "/" + time.Year;
            ret = ret + " " + dayFormat(time.Hour);
            ret = ret + ":" + dayFormat(time.Minute);
            ret = ret + ":" + dayFormat(time.Second);
            ret = ret + "." + completaDia(time.Millisecond);
            return ret;
        }

        private String dayFormat(int dia)
        {
            if (dia < 10)
            {
                return "0" + dia;
            }else
                return dia + "";
        }

        private String completaDia(int dia)
        {
            if (dia < 10)
            {
                return "00" + dia;
            }
            else if (dia < 100)
            {
                return "0" + dia;
            }
            else
                return dia + "";
        }

        public void Dispose()
        {
            NetExpressAtualizacaoExecLogQueueGravador.Instance.Stop();
        }
    }
}
