using System;
using System.ServiceProcess;
using System.Threading;
using NetExpressUpdaterServerMessage.Tcp;

namespace NetExpressUpdaterServerMessage
{
    internal static class Program
    {
        /// <summary>
        /// Runs the updater service's command server until Ctrl+C or the end of standard input;
        /// with /servico, as the Windows service that the service manager starts.
        /// </summary>
        private static void Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "/servico")
            {
                ServiceBase.Run(new ServicoAtualizacao());
                return;
            }

            var fim = new ManualResetEvent(false);
            var servidor = new ServidorMensagemComando();
            servidor.Iniciar();
            Console.WriteLine("Serviço de atualização na porta " + servidor.PortaServidor);

            Console.CancelKeyPress += (s, e) => { e.Cancel = true; fim.Set(); };
            new Thread(() => { while (Console.In.ReadLine() != null) { } fim.Set(); }) { IsBackground = true }.Start();
            fim.WaitOne();

            servidor.Parar();
            ServidorMensagemFeedback.Instance.Parar();
        }
    }
}
