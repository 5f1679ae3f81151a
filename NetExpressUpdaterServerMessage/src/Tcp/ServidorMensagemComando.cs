using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using LorneDex;
using NetExpressUpdaterUtil.Comm;
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressUpdaterUtil.Log;
using NetExpressUpdaterUtil.Utils;

namespace NetExpressUpdaterServerMessage.Tcp
{
    /// <summary>
    /// Answers NetExpressUpdaterComm: runs installations through the feedback server, gives their
    /// statuses, takes the user's answers, and keeps the embedded-Java and plugin states as marker
    /// files in the NetExpress data folder that the last call named.
    /// </summary>
    public class ServidorMensagemComando : ServidorMensagem
    {
        private const string MARCADOR_JAVA = "JavaEmbarcado.ativado";
        private const string MARCADOR_PLUGIN = "PluginJavaEmbarcado.ativado";

        private string _pastaDados = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NetExpress");

        public ServidorMensagemComando()
            : base(Constantes.PortaServidorComandos)
        {
        }

        protected override void Escutar()
        {
            var log = new LogInfo(NetExpressUpdaterLogger.Instance, this) { Funcao = "Escutar()" };
            _listener.Start();
            log.log("Servidor de comandos iniciado na porta " + PortaServidor);
            OnIniciado(EventArgs.Empty);
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                using (client)
                {
                    try
                    {
                        Atender(client.GetStream());
                    }
                    catch (Exception e)
                    {
                        log.log("Falha ao processar cliente.", LogLevel.ERROR, e);
                    }
                }
            }
            log.log("Servidor de comandos parado.");
            OnParado(EventArgs.Empty);
        }

        private void Atender(NetworkStream stream)
        {
            var feedback = ServidorMensagemFeedback.Instance;
            switch (stream.ReadByte())
            {
                case NetExpressUpdaterComm.EXECUTAR_INSTALACAO:
                    var iData = (InstallerData)Util.ReceberObjeto(stream);
                    new Thread(() => feedback.ExecutarInstalador(iData)) { IsBackground = true }.Start();
                    Responder(stream, true);
                    break;
                case NetExpressUpdaterComm.STATUS_INSTALACAO:
                    int identity = new BinaryReader(stream).ReadInt32();
                    Util.EnviarObjeto(stream, feedback.GetStatusInstalacao(identity));
                    break;
                case NetExpressUpdaterComm.RESPOSTA_MENSAGEM:
                    feedback.SetMensagemResposta((MensagemRespostaObj)Util.ReceberObjeto(stream));
                    Responder(stream, true);
                    break;
                case NetExpressUpdaterComm.IS_JAVA_EMBARCADO_ATIVADO:
                    Responder(stream, File.Exists(Path.Combine(_pastaDados, MARCADOR_JAVA)));
                    break;
                case NetExpressUpdaterComm.ATIVAR_JAVA_EMBARCADO:
                    Responder(stream, DefinirEstado(MARCADOR_JAVA, true, Util.ReceberObjeto(stream)));
                    break;
                case NetExpressUpdaterComm.DESATIVAR_JAVA_EMBARCADO:
                    Responder(stream, DefinirEstado(MARCADOR_JAVA, false, Util.ReceberObjeto(stream)));
                    break;
                case NetExpressUpdaterComm.ATIVAR_PLUGIN_JAVA_EMBARCADO:
                    Responder(stream, DefinirEstado(MARCADOR_PLUGIN, true, null));
                    break;
                case NetExpressUpdaterComm.DESATIVAR_PLUGIN_JAVA_EMBARCADO:
                    Responder(stream, DefinirEstado(MARCADOR_PLUGIN, false, null));
                    break;
            }
        }

        /// <summary>
        /// Sets or clears a marker and answers the state that it leaves.
        /// </summary>
        private bool DefinirEstado(string marcador, bool ativo, object dados)
        {
            var data = dados as AtivacaoJavaEmbarcadoData;
            if (data != null && !string.IsNullOrEmpty(data.DadosNetExpressPath))
                _pastaDados = data.DadosNetExpressPath;
            string arquivo = Path.Combine(_pastaDados, marcador);
            if (ativo)
            {
                Directory.CreateDirectory(_pastaDados);
                File.WriteAllText(arquivo, DateTime.Now.ToString("o"));
            }
            else
            {
                File.Delete(arquivo);
            }
            return File.Exists(arquivo);
        }

        private static void Responder(Stream stream, bool sim)
        {
            stream.WriteByte(sim ? (byte)1 : (byte)0);
        }
    }
}
