using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LorneDex;
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressUpdaterUtil.Comm.Data.Events;
using NetExpressUpdaterUtil.Utils;

namespace NetExpressUpdaterUtil.Comm
{
    /// <summary>
    /// Client of the updater service's command server on 127.0.0.1:PortaServidor. Each call opens
    /// one connection: an opcode byte, then the framed objects of Util; yes/no answers are one byte,
    /// 1 for yes.
    /// </summary>
    public class NetExpressUpdaterComm
    {
        public const int PortaServidor = 47160;

        public const byte EXECUTAR_INSTALACAO = 1;
        public const byte STATUS_INSTALACAO = 2;
        public const byte RESPOSTA_MENSAGEM = 3;
        public const byte IS_JAVA_EMBARCADO_ATIVADO = 4;
        public const byte ATIVAR_JAVA_EMBARCADO = 5;
        public const byte DESATIVAR_JAVA_EMBARCADO = 6;
        public const byte ATIVAR_PLUGIN_JAVA_EMBARCADO = 7;
        public const byte DESATIVAR_PLUGIN_JAVA_EMBARCADO = 8;

        /// <summary>
        /// Wait between two status requests that found nothing new.
        /// </summary>
        private const int IntervaloStatus = 300;

        private static readonly NetExpressUpdaterComm instance = new NetExpressUpdaterComm();
        private volatile bool _encerrar;

        public static NetExpressUpdaterComm Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Where the client logs; nothing is logged while it is null.
        /// </summary>
        public Logger Logger { get; set; }

        public event ProgramExecutionStartedEventHandler ProgramExecutionStarted;
        public event ProgramExecutionFailedEventHandler ProgramExecutionFailed;
        public event StatusChangedEventHandler StatusChanged;
        public event StatusChangedEventHandler QuestionWarningRequired;
        public event StatusChangedEventHandler RunProgramRequired;

        /// <summary>
        /// Hands the installation to the service, then follows its statuses on a thread of its own
        /// until a final one (Erro, InstalacaoCompleta, ProgressoCompleto) or Encerrar.
        /// </summary>
        public void ExecutarInstalacao(InstallerData data)
        {
            if (!PerguntarServico(EXECUTAR_INSTALACAO, data))
            {
                ProgramExecutionFailed?.Invoke(this, EventArgs.Empty);
                return;
            }
            _encerrar = false;
            ProgramExecutionStarted?.Invoke(this, EventArgs.Empty);
            new Thread(() => AcompanharStatus(data.Identity)) { IsBackground = true }.Start();
        }

        private void AcompanharStatus(int identity)
        {
            while (!_encerrar)
            {
                FeedbackObj status;
                try
                {
                    status = Comunicar(STATUS_INSTALACAO, stream =>
                    {
                        stream.Write(BitConverter.GetBytes(identity), 0, 4);
                        return (FeedbackObj)Util.ReceberObjeto(stream);
                    });
                }
                catch (Exception e)
                {
                    Registrar("AcompanharStatus", "Falha ao obter status: " + e.Message, LogLevel.ERROR);
                    Thread.Sleep(IntervaloStatus);
                    continue;
                }

                ProgramStatusEventArgs args = new ProgramStatusEventArgs(status);
                if (status.Tipo != FeedbackObj.TipoAcao.Nulo)
                    StatusChanged?.Invoke(this, args);
                if (status.Mensagem != null)
                    QuestionWarningRequired?.Invoke(this, args);
                if (status.Programa != null)
                    RunProgramRequired?.Invoke(this, args);

                switch (status.Tipo)
                {
                    case FeedbackObj.TipoAcao.Erro:
                    case FeedbackObj.TipoAcao.InstalacaoCompleta:
                    case FeedbackObj.TipoAcao.ProgressoCompleto:
                        return;
                    case FeedbackObj.TipoAcao.Nulo:
                        Thread.Sleep(IntervaloStatus);
                        break;
                }
            }
        }

        public void Encerrar()
        {
            _encerrar = true;
        }

        public void EnviarRespostaMensagem(MensagemObj mensagem, MensagemObj.MensagemObjResult resultado)
        {
            MensagemRespostaObj resposta = new MensagemRespostaObj(mensagem.Identidade);
            resposta.ResultadoBotoes = resultado;
            PerguntarServico(RESPOSTA_MENSAGEM, resposta);
        }

        public bool IsJavaEmbarcadoAtivado()
        {
            return PerguntarServico(IS_JAVA_EMBARCADO_ATIVADO, null);
        }

        public bool AtivarJavaEmbarcado(AtivacaoJavaEmbarcadoData data)
        {
            return PerguntarServico(ATIVAR_JAVA_EMBARCADO, data);
        }

        public bool DesativarJavaEmbarcado(AtivacaoJavaEmbarcadoData data)
        {
            return PerguntarServico(DESATIVAR_JAVA_EMBARCADO, data);
        }

        public bool AtivarPluginJavaEmbarcado()
        {
            return PerguntarServico(ATIVAR_PLUGIN_JAVA_EMBARCADO, null);
        }

        public bool DesativarPluginJavaEmbarcado()
        {
            return PerguntarServico(DESATIVAR_PLUGIN_JAVA_EMBARCADO, null);
        }

        /// <summary>
        /// Sends the opcode and the object, if any, and reads the one-byte answer; false when the
        /// service cannot be reached.
        /// </summary>
        private bool PerguntarServico(byte opcode, object dados)
        {
            try
            {
                return Comunicar(opcode, stream =>
                {
                    if (dados != null)
                        Util.EnviarObjeto(stream, dados);
                    return stream.ReadByte() == 1;
                });
            }
            catch (Exception e)
            {
                Registrar("PerguntarServico", "Serviço de atualização indisponível (" + opcode + "): " + e.Message, LogLevel.ERROR);
                return false;
            }
        }

        private T Comunicar<T>(byte opcode, Func<NetworkStream, T> conversa)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, PortaServidor);
                NetworkStream stream = client.GetStream();
                stream.WriteByte(opcode);
                return conversa(stream);
            }
        }

        private void Registrar(string funcao, string mensagem, LogLevel level)
        {
            if (Logger != null)
                new LogInfo(Logger, this) { Funcao = funcao }.log(mensagem, level);
        }
    }
}
