using System.ServiceProcess;
using NetExpressUpdaterServerMessage.Tcp;

namespace NetExpressUpdaterServerMessage
{
    /// <summary>
    /// The updater service in its Windows service form, "NetExpress Updater", whose status the
    /// browser's application settings show.
    /// </summary>
    internal class ServicoAtualizacao : ServiceBase
    {
        private ServidorMensagemComando servidor;

        public ServicoAtualizacao()
        {
            ServiceName = "NetExpress Updater";
        }

        protected override void OnStart(string[] args)
        {
            servidor = new ServidorMensagemComando();
            servidor.Iniciar();
        }

        protected override void OnStop()
        {
            servidor.Parar();
            ServidorMensagemFeedback.Instance.Parar();
        }
    }
}
