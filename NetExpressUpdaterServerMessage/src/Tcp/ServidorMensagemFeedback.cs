/*
 * Runs a TCP listener that collects installation status reports and reply messages per package
 * identity, and starts package installers after checking their signatures. Escutar accepts one
 * connection at a time and reads a single request byte. Depending on that byte it answers a ping,
 * queues a FeedbackObj under its identity, or dequeues the MensagemRespostaObj for a given
 * identity and writes it back. ExecutarInstalador verifies a package and pushes its own progress
 * and error entries into the same status queues, which callers drain through GetStatusInstalacao.
 * Parar ends the loop by connecting to the server and sending a ProgressoSalvo status.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using ZenleriaSigUtilVerifier;
using NetExpressUpdaterServerMessage.Utils;
using NetExpressUpdaterUtil;
using NetExpressUpdaterUtil.Comm;
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressUpdaterUtil.Log;
using NetExpressUpdaterUtil.Utils;
using LorneDex;
using File = System.IO.File;

namespace NetExpressUpdaterServerMessage.Tcp
{
	public class ServidorMensagemFeedback : ServidorMensagem
	{
		/// <summary>
		/// Single instance, created lazily by Instance; the constructor is private, so this field
		/// is the only place an instance is kept.
		/// </summary>
		private static ServidorMensagemFeedback servidorFeedback;

		/// <summary>
		/// One FIFO of status reports per package identity. Queues are created on first enqueue and
		/// never removed, so an identity's queue stays in place once emptied. Every access locks
		/// this dictionary.
		/// </summary>
		private Dictionary<int, Queue<FeedbackObj>> _filaDeFeedbacks;
		/// <summary>
		/// One FIFO of reply messages per identity, filled by SetMensagemResposta and drained by
		/// GetMensagemResposta or by a 164 request. Every access locks this dictionary.
		/// </summary>
		private Dictionary<int, Queue<MensagemRespostaObj>> _filaDeMensagemResposta;

		/// <summary>
		/// Inicializa a Classe ServidorMensagemFeedback
		/// </summary>
		private ServidorMensagemFeedback()
			: base(Constantes.PortasServidorFeedback)
		{
			this._filaDeFeedbacks = new Dictionary<int, Queue<FeedbackObj>>();
			this._filaDeMensagemResposta = new Dictionary<int, Queue<MensagemRespostaObj>>();
		}

		/// <summary>
		/// Raised after the listen loop ends and after an Exe-type installer has been given its
		/// wait time.
		/// </summary>
		public event InstaladorFinalizadoEventHandler InstaladorFinalizado;

		/// <summary>
		/// Obtém uma mensagem de resposta com o identificador dado, retorna caso a mensagem não exista.
		/// </summary>
		/// <param name="identity">Identificador de mensagem de resposta procurada.</param>
		/// <returns></returns>
		public MensagemRespostaObj GetMensagemResposta(int identity)
		{
			// Never returns null: when no message is queued, it returns a fresh object for the
			// identity with ResultadoBotoes set to Nulo, so callers test that value instead of
			// null.
			MensagemRespostaObj mensagemResposta = null;
			lock (this._filaDeMensagemResposta)
			{
				// Each call removes the message it returns, so a queued reply is delivered to
				// exactly one caller, whether that is a local call or a 164 request.
				if (this._filaDeMensagemResposta.Keys.Contains(identity))
				{
					var queue = this._filaDeMensagemResposta[identity];
					if (queue.Count > 0)
                        mensagemResposta = queue.Dequeue();
					else
					{
						mensagemResposta = new MensagemRespostaObj(identity);
                        mensagemResposta.ResultadoBotoes = MensagemObj.MensagemObjResult.Nulo;
					}
				}
				else
				{
					mensagemResposta = new MensagemRespostaObj(identity);
                    mensagemResposta.ResultadoBotoes = MensagemObj.MensagemObjResult.Nulo;
				}
			}
			return mensagemResposta;
		}

		/// <summary>
		/// Define o retorno de uma mensagem para a mensagem com identificador correspondente.
		/// </summary>
		/// <param name="mensagemResposta">Mensagem de resposta com o mesmo identificador de uma mensagem enviada pelo cliente.</param>
		public void SetMensagemResposta(MensagemRespostaObj mensagemResposta)
		{
			var log = new LogInfo(NetExpressUpdaterLogger.Instance,
				this) { Funcao = "SetMensagemResposta" };
			Queue<MensagemRespostaObj> queue;
			lock (this._filaDeMensagemResposta)
			{
				// The first reply for an identity creates its queue; later replies for the same
				// identity line up behind it and are returned oldest first.
				if (this._filaDeMensagemResposta.Keys.Contains(mensagemResposta.Identidade))
					queue = this._filaDeMensagemResposta[mensagemResposta.Identidade];
				else
				{
					log.log("Fila de Feedback criada: " + mensagemResposta.Identidade);
					queue = new Queue<MensagemRespostaObj>();
					this._filaDeMensagemResposta.Add(mensagemResposta.Identidade, queue);
				}
				queue.Enqueue(mensagemResposta);
			}
		}

		public static ServidorMensagemFeedback Instance
		{
			get
			{
				// The check and the creation are not under a lock; the first access creates the
				// server and binds it to the feedback port through the base constructor.
				if (servidorFeedback == null)
					servidorFeedback = new ServidorMensagemFeedback();
				return servidorFeedback;
			}
		}

		/// <summary>
		/// Obtém o status de instalação com o identificador dado, retorna caso a fila não tenha mensagens.
		/// </summary>
		/// <param name="identity">Identificador de mensagem de feedback desejada.</param>
		/// <returns></returns>
		public FeedbackObj GetStatusInstalacao(int identity)
		{
			FeedbackObj progresso = null;
			lock (this._filaDeFeedbacks)
			{
				// Same contract as GetMensagemResposta: an unknown identity or an empty queue
				// yields a new FeedbackObj with Tipo set to Nulo, which marks "nothing pending".
				if (this._filaDeFeedbacks.Keys.Contains(identity))
				{
					var queue = this._filaDeFeedbacks[identity];
					if (queue.Count > 0)
                        progresso = queue.Dequeue();
					else
					{
						progresso = new FeedbackObj(identity);
						progresso.Tipo = FeedbackObj.TipoAcao.Nulo;
					}
				}
				else
				{
					progresso = new FeedbackObj(identity);
					progresso.Tipo = FeedbackObj.TipoAcao.Nulo;
				}
			}
			return progresso;
		}

		/// <summary>
		/// Coloca um status de instalação na fila com identificador correspondente ao programa instalado.
		/// </summary>
		/// <param name="statusInstalacao">Informações do status de instalação de um pacote em instalação no cliente.</param>
		public void EnqueueStatusInstalacao(FeedbackObj statusInstalacao)
		{
			var log = new LogInfo(NetExpressUpdaterLogger.Instance,
				this) { Funcao = "EnqueueStatusInstalacao" };
			Queue<FeedbackObj> queue;
			lock (this._filaDeFeedbacks)
			{
				// Status entries come both from clients over TCP (request 162) and from
				// ExecutarInstalador's own progress and error reports, so both interleave in one
				// queue per identity.
				if (this._filaDeFeedbacks.Keys.Contains(statusInstalacao.Identity))
					queue = this._filaDeFeedbacks[statusInstalacao.Identity];
				else
				{
					log.log("Fila de Feedback criada: " + statusInstalacao.Identity);
					queue = new Queue<FeedbackObj>();
					this._filaDeFeedbacks.Add(statusInstalacao.Identity, queue);
				}
				queue.Enqueue(statusInstalacao);
			}
		}

		/// <summary>
		/// Obtém a quatidade de status guardados do pacote correspondente a procura.
		/// </summary>
		/// <param name="identity"></param>
		/// <returns></returns>
		public int GetQuantidadeStatus(int identity)
		{
			lock (this._filaDeFeedbacks)
			{
				if (this._filaDeFeedbacks.ContainsKey(identity))
				{
					var fila = this._filaDeFeedbacks[identity];
					// Lets a caller check how many entries are waiting without dequeuing them;
					// returns 0 for an identity that never had a queue.
					return fila == null ? 0 : fila.Count;
				}
			}
			return 0;
		}


		#region Métodos do servidor do Updater

		/// <summary>
		/// Método que escuta servidor.
		/// </summary>
		protected override void Escutar()
		{
			var log = new LogInfo(NetExpressUpdaterLogger.Instance, this) {Funcao = "Escutar()"};
			log.log("Iniciando Servidor...", LogLevel.DEBUG);
			// The loop ends only when a ProgressoSalvo status arrives, which is what Parar sends;
			// an error on one client is logged and the loop goes on.
			var continuarEscuta = true;
			_listener.Start();
			log.log("Servidor iniciado, esperando cliente...");
			OnIniciado(EventArgs.Empty);
			while (continuarEscuta)
			{
				TcpClient client = null;
				try
				{
					// Blocks until a client connects. Each connection carries exactly one request
					// and is closed in the finally block, so a client must reconnect for every
					// message.
					client = _listener.AcceptTcpClient();
					var stream = client.GetStream();
					// The first byte selects the request: 161 ping, 162 status object, 164 reply
					// lookup. ReadByte returns -1 when the client closes without sending, which
					// falls to default.
					var i = stream.ReadByte();

					switch (i)
					{
							#region 161 processa ping do cliente
						case 161:
							log.log("Recebido ping do cliente.");
							stream.WriteByte(RespostaFeedback.OK);
							break;

							#endregion

							#region 162 processa status de instalação

						case 162:
							log.log("Tentando processar status de instalação.");
							// A Tipo not listed below, such as Nulo or ProgressoCompleto, is read
							// and then dropped without being queued.
							var statusInstalacao = (FeedbackObj) Util.ReceberObjeto(stream);
							switch (statusInstalacao.Tipo)
							{
								case FeedbackObj.TipoAcao.ProgressoUpdate:
									log.log("Status de instalação = ProgressoUpdate");
									EnqueueStatusInstalacao(statusInstalacao);
									break;

								case FeedbackObj.TipoAcao.InstalacaoIniciada:
									log.log("Status de instalação = InstalacaoIniciada");
									EnqueueStatusInstalacao(statusInstalacao);
									break;

								case FeedbackObj.TipoAcao.InstalacaoCompleta:
									log.log("Status de instalação = InstalacaoCompleta");
									EnqueueStatusInstalacao(statusInstalacao);
									break;

								case FeedbackObj.TipoAcao.Erro:
									log.log("Status de instalação = ErroInstalacao");
									EnqueueStatusInstalacao(statusInstalacao);
									break;

								case FeedbackObj.TipoAcao.ProgressoSalvo:
									log.log("Status de instalação = ProgressoSalvo");
									// The stop marker is queued with Tipo Nulo, so readers see it
									// as "nothing pending"; Parar sends it with identity 0.
									statusInstalacao.Tipo = FeedbackObj.TipoAcao.Nulo;
									EnqueueStatusInstalacao(statusInstalacao);
									log.log("Recebendo ProgressoCompleto");
									// Ends the loop only after this connection is closed in
									// finally, so the listener stops with no client open.
									continuarEscuta = false;
									break;
							}
							break;

							#endregion

							#region 164 processa fim no cliente

						case 164:
							log.log("Tentando processar fim no cliente");
							var bytes = new byte[4];
							// The request carries the identity as four bytes in the machine's byte
							// order, decoded by BitConverter.ToInt32.
							stream.Read(bytes, 0, 4);

							var identity = BitConverter.ToInt32(bytes, 0);
							log.log("Fim de intalação de " + identity + " recebido.");

							log.log("Enviando resposta");
							// Sends back the oldest queued reply for the identity, or a Nulo
							// placeholder if none has been set yet.
							Util.EnviarObjeto(stream, GetMensagemResposta(identity));
							break;

							#endregion

						default:
							log.log("O servidor não aceita requisições desse tipo.");
							break;
					}
				}
				catch (Exception e)
				{
					log.log("Falha ao processar cliente.", LogLevel.ERROR, e);
				}
				finally
				{
					if (client != null)
						client.Close();
				}
			}
			log.log("Parando Thread...");
			_listener.Stop();
			log.log("Thread Parada.");
			OnParado(EventArgs.Empty);
            log.log("Atualizador Finalizado!");
            // Both OnParado and InstaladorFinalizado are raised on the listen thread after the
            // listener has stopped.
            this.OnInstaladorFinalizado(new EventArgs());
		}

        /// <summary>
        /// Fecha uma instância de um processo pelo seu nome caso exista.
        /// </summary>
        /// <param name="processo">Nome do processo a ser fechado.</param>
        private void FecharProcesso(string processo)
	    {
            var log = new LogInfo(NetExpressUpdaterLogger.Instance, this) { Funcao = "FecharProcesso(string)" };
            log.log("Encerrando processos com o nome.");
            // Strips directory and extension, because process names carry neither. Example:
            // C:\tmp\app.exe gives "app", so every running "app" process is killed.
            var pName = Path.GetFileNameWithoutExtension(processo);

            var instancias = Process.GetProcessesByName(pName);
            foreach (var instancia in instancias)
            {
                instancia.Kill();
                // Waits up to 10 seconds per process, so with several instances the total wait can
                // reach 10 s × their count.
                instancia.WaitForExit(10000);
            }
        }

        /// <summary>
        /// Verifica a assinatura de um pacote prestes a instalar.
        /// </summary>
        /// <param name="iData">Pacote com caminho para assinatura; o caminho passa a apontar para o diretório extraído.</param>
        /// <returns></returns>
	    private bool VerificarAssinaturaDeArquivo(InstallerData iData)
	    {
            //Obtem o diretório do arquivo
            var caminhoDiretorio = new FileInfo(iData.Caminho).Directory.FullName + @"\" +
                                   Path.GetFileNameWithoutExtension(iData.Caminho);
            //Envia Feedback de verificando assinatura.
           EnviarStatusVerificandoAssinatura(iData.Identity, "Verificando assinatura", 0);

            // VerifyData is given the package file and the directory derived from it by dropping
            // the extension; a false result stops all further checks.
            if (!SigVerifier.VerifyData(iData.Caminho, caminhoDiretorio))
                return false;
            // From here on Caminho holds the directory path, not the package file. Callers that
            // read iData.Caminho afterwards get this new value.
            iData.Caminho = caminhoDiretorio;

            //Atribuindo string para mostrar quantos programas foram verificados até um determinado momento.
            EnviarStatusVerificandoAssinatura(iData.Identity, "Verificando assinatura dos outros aplicativos", 0);

            //Verificação da assinatura dos programas das urls depends que a url install
            //tenha dependência
            foreach (var url in iData.UpdateInfo.UrlsDepends)
            {
                // Because Caminho is now the derived directory, its parent is the package's own
                // folder. Example: C:\tmp\pkg.zip becomes C:\tmp\pkg, so dependencies are looked
                // up as C:\tmp\<name>.
                var diretorio = new FileInfo(iData.Caminho).Directory.FullName + @"\";
                    caminhoDiretorio = diretorio + Path.GetFileNameWithoutExtension(url.Name);
                    if (!SigVerifier.VerifyData(diretorio + url.Name, caminhoDiretorio))
                        return false;
                }
            
            //Atribuindo string para mostrar quantos programas foram verificados até um determinado momento.
            EnviarStatusVerificandoAssinatura(iData.Identity, "Verificando assinatura dos pacotes", 0);

            //Verificação da assinatura dos programas dos pacotes que a url install
            //tem como dependência
            foreach (var package in iData.UpdateInfo.Packages)
            {
                // Packages are looked up in the same folder as the dependency URLs. Any failed
                // check returns false at once, leaving the remaining items unchecked.
                var diretorio = new FileInfo(iData.Caminho).Directory.FullName + @"\";
                    caminhoDiretorio = diretorio + Path.GetFileNameWithoutExtension(package.Name);
                    if (!SigVerifier.VerifyData(diretorio + package.Name, caminhoDiretorio))
                        return false;
                }

            // Reached only when the main package, every UrlsDepends entry and every package passed
            // VerifyData; empty lists pass trivially.
            return true;
	    }

	    private bool VerificarAssinaturaCertificado(InstallerData iData)
	    {
	        var assinaturaVerificada = false;
	        // The certificate check runs inside the ImpersonateProcessObj scope, which is disposed
	        // when the check finishes, whether it returns or throws.
	        using (var impersonation = new ImpersonateProcessObj())
	        {
	            try
	            {
	                // Reads the Authenticode signer certificate embedded in the file; an unsigned
	                // file throws, which ends up returning false.
	                var cert = X509Certificate.CreateFromSignedFile(iData.Caminho);
	                var cert2 = new X509Certificate2(cert);

	                var chain = new X509Chain();
	                // Revocation is checked online for every certificate except the root, with up
	                // to one minute for fetching revocation data; NoFlag lets no chain error pass.
	                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
	                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
	                chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
	                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
	                // The result is the chain build result alone: true only when a valid chain to
	                // a trusted root is built.
	                assinaturaVerificada = chain.Build(cert2);
	            }
	            catch (Exception e)
	            {
	                File.WriteAllText(@"c:/aaa.txt", e.Message);
	                // Any failure while reading the certificate or building the chain counts as an
	                // unverified signature.
	                return false;
	            }
	        }
	        return assinaturaVerificada;
	    }
        /// <summary>
        /// Executa o instalador do pacote após verificar sua assinatura.
        /// </summary>
        public void ExecutarInstalador(InstallerData iData)
		{
			var log = new LogInfo(NetExpressUpdaterLogger.Instance,
				this) { Funcao = "ExecutarInstalador(string)" };

            log.log("Processo removido, iniciando instalador.", LogLevel.DEBUG);

            try
			{
				// The client agent is checked by certificate chain and run directly; all other
				// types go through SigVerifier package checks and have their running processes
				// closed first.
				if (iData.Tipo == InstallerData.ProgramType.ClientAgent)
				{
                    EnviarStatusVerificandoAssinatura(iData.Identity, "Verificando assinatura", 0);

                    //Verificar se o arquivo está assinado corretamente
                    if (VerificarAssinaturaCertificado(iData))
                    {
                        using (var p = new Process())
                        {
                            p.StartInfo.FileName = iData.Caminho;
                            if (Util.IsWinVistaOrHigher())
                            {
                                p.StartInfo.Verb = "runas";
                            }

                            //Método para esperar instalador terminar
                            //espera no máximo 60 segundos para inicializar o processo
                            using (var tLock = new ManualResetEvent(false))
                            {
                                // The identity is passed as /feedback:<identity>, letting the
                                // installer report status under the same key this server queues
                                // by.
                                p.StartInfo.Arguments = "/feedback:" + iData.Identity;
                                p.StartInfo.UseShellExecute = true;
                                p.EnableRaisingEvents = true;
                                // Exited only fires because EnableRaisingEvents is set; it
                                // releases the wait below as soon as the installer exits.
                                p.Exited += (a, b) => tLock.Set();

                                log.log("Tentando iniciar instalador.");
                                p.Start();

                                // Waits at most 60 seconds. If the installer is still running
                                // after that, the code goes on regardless.
                                tLock.WaitOne(60000);
                                tLock.Reset();
                            }
                            // Queued as ProgressoCompleto at 100 after the wait, whether the
                            // installer exited or timed out.
                            EnviarStatusErroAoInstalar(iData.Identity, "Instalação do agente finalizada.");
                        }
                    }
                    else
                    {
                        // A failed certificate check is reported only as an Erro status in the
                        // identity's queue; no exception reaches the caller.
                        var erroAssinatura = new FeedbackObj(iData.Identity);
                        erroAssinatura.Tipo = FeedbackObj.TipoAcao.Erro;
                        erroAssinatura.Erro.Texto = "Erro ao verificar assinatura do arquivo.";
                        EnqueueStatusInstalacao(erroAssinatura);
                    }
                 }
				else
				{
                    //Envia Feedback de verificando assinatura.
                    EnviarStatusVerificandoAssinatura(iData.Identity, "Verificando assinatura", 0);

                    // The path without extension names the process to close. Example:
                    // C:\tmp\app.exe gives C:\tmp\app, which FecharProcesso reduces to "app".
                    string caminho = new FileInfo(iData.Caminho).Directory.FullName + @"\" +
                                     Path.GetFileNameWithoutExtension(iData.Caminho);

                    log.log("Fechando processo.");
                    FecharProcesso(caminho);
                    caminho = iData.Caminho;

					log.log("Verificando assinatura");
					//Verificar se o o instalador está assinado
					if (VerificarAssinaturaDeArquivo(iData))
					{
						log.log("Assinatura verificada com sucesso.");
                        EnviarStatusVerificandoAssinatura(iData.Identity, "Assinatura verificada com sucesso.", 0);
                        //Iniciando instalação
                        using (var p = new Process())
						{
							log.log("STartando instalador.");
							// At this point iData.Caminho is the extracted directory path set
							// during verification, and that path is what both branches below
							// launch.
							if (iData.Tipo == InstallerData.ProgramType.Cscript)
							{
								log.log("O tipo do programa é cscript.");
								if (iData.HasFeedbackProgress)
								{
									log.log("O instalador possui progresso");
									// With feedback progress, the identity is appended so reports
									// come back under this key, and Iniciar is called before the
									// process starts.
									iData.Argumentos = iData.Argumentos +
									                   " /feedback:" + iData.Identity;
									Iniciar();
								}

								p.StartInfo.FileName = iData.Caminho;
								if (Util.IsWinVistaOrHigher())
								{
									p.StartInfo.Verb = "runas";
								}
								p.StartInfo.Arguments = iData.Argumentos;
								p.StartInfo.UseShellExecute = true;
								log.log("Tentando iniciar instalador.");
								p.Start();
							}
							else if (iData.Tipo == InstallerData.ProgramType.Exe)
							{
								log.log("O tipo do programa é exe.");
								// This branch launches cscript with the package path as the script
								// and //passive //norestart on its command line.
								p.StartInfo.FileName = "cscript";
								p.StartInfo.Arguments = "//nologo \"" + iData.Caminho + "\" //passive //norestart ";
								if (Util.IsWinVistaOrHigher())
								{
									p.StartInfo.Verb = "runas";
								}
								p.StartInfo.UseShellExecute = true;
								log.log("Tentando iniciar instalador.");
								p.Start();

								log.log("Esperando o tempo para o VBS iniciar o arquivo. " + iData.TempoParaEsperar + "ms.");
								// Waits up to TempoParaEsperar milliseconds, then continues
								// whether or not the process has exited.
								p.WaitForExit(iData.TempoParaEsperar);
								log.log("Instalador executado.");
								// Raised right after the wait, even if the process is still
								// running.
								OnInstaladorFinalizado(new EventArgs());
							}
						}
					}
					else
					{
						log.log(
							"Assinatura é invalida. Assinatura de arquivo ou de algum pacote relacionado no XML foi modificada.",
							LogLevel.ERROR);

                        // Same error report as the agent branch, covering a failed check of the
                        // main package or any of its dependencies.
                        var erroAssinatura = new FeedbackObj(iData.Identity);
                        erroAssinatura.Tipo = FeedbackObj.TipoAcao.Erro;
                        erroAssinatura.Erro.Texto = "Erro ao verificar assinatura do arquivo.";
                        log.log("Enviando erro de assinatura do pacote " + iData.Identity, LogLevel.ERROR);
                        EnqueueStatusInstalacao(erroAssinatura);
                    }
				}
			}
			catch (Exception ex)
			{
				// Exceptions from launching, killing processes or verifying are only logged; no
				// status is queued for them, so a reader of the identity's queue sees no error
				// entry.
				log.log("A tentativa de instalar o arquivo " + iData.Caminho + " falhou!",LogLevel.ERROR, ex);
			}
		}


	    /// <summary>
	    /// Método para alterar o progresso de um pacote verificando assinatura.
	    /// </summary>
	    /// <param name="identity"></param>
	    /// <param name="strAberture"></param>
	    /// <param name="i"></param>
	    private void EnviarStatusVerificandoAssinatura(int identity, string strAberture, int i)
	    {
	        // Progress reports reuse the install queue with Tipo ProgressoUpdate; every caller
	        // here passes 0 as the percentage.
	        var conteudoVerif = new FeedbackObj(identity);
	        conteudoVerif.Tipo = FeedbackObj.TipoAcao.ProgressoUpdate;
	        conteudoVerif.Progresso.Mensagem = strAberture;
	        conteudoVerif.Progresso.Progresso = i;

	        EnqueueStatusInstalacao(conteudoVerif);
	    }

	    /// <summary>
	    /// Envia status de fim de instalação com a mensagem dada.
	    /// </summary>
	    /// <param name="identity"></param>
	    /// <param name="mensagem"></param>
	    private void EnviarStatusErroAoInstalar(int identity, string mensagem)
	    {
	        // Despite the name, this queues a ProgressoCompleto status at 100 percent with the
	        // given message, not an Erro.
	        var erroAssinatura = new FeedbackObj(identity);
	        erroAssinatura.Tipo = FeedbackObj.TipoAcao.ProgressoCompleto;
	        erroAssinatura.Progresso.Mensagem = mensagem;
	        erroAssinatura.Progresso.Progresso = 100;

	        EnqueueStatusInstalacao(erroAssinatura);
	    }

        protected virtual void OnInstaladorFinalizado(EventArgs e)
        {
            // Handlers run on the calling thread: the listen thread from Escutar, or the caller of
            // ExecutarInstalador.
            if (InstaladorFinalizado != null)
                this.InstaladorFinalizado(this, e);
        }

        /// <summary>
		/// Método para parar servidor, 
		/// </summary>
		public override void Parar()
		{
			// Locking the instance keeps two concurrent Parar calls from sending stop markers and
			// joining the thread at the same time.
			lock (this)
			{
				try
				{
					// A port of 0 or less skips the stop message, leaving any listen loop running.
					if (PortaServidor > 0)
					{
						// The server stops itself through its own protocol: a request byte 162
						// followed by a ProgressoSalvo status, which makes Escutar leave its loop.
						var client = new TcpClient();
						client.Connect("localhost", PortaServidor);
						var stream = client.GetStream();

						//Write Feedback Type
						stream.WriteByte(162);

						//Feedback de parada
						var mensagem = new FeedbackObj(0);
						// Identity 0 is used for the stop marker, which Escutar queues with Tipo
						// Nulo under that identity.
						mensagem.Tipo = FeedbackObj.TipoAcao.ProgressoSalvo;

						var mensagemParaByte = Util.ObjectToByteArray(mensagem);
						// The length is sent as four bytes in the machine's byte order, ahead of
						// the serialized object.
						var enviaTamanho = BitConverter.GetBytes(mensagemParaByte.Length);

						//Enviando o objeto de parada
						stream.Write(enviaTamanho, 0, 4);
						stream.Write(mensagemParaByte, 0, mensagemParaByte.Length);
						// After the connection closes, the call blocks until the listen thread
						// exits. Any exception, such as a refused connection, is swallowed, so
						// Parar never throws.
						client.Close();

						//Esperando servidor parar.
						_threadEscuta.Join();
					}
				}
				catch (Exception)
				{
					//manter o vácuo, é o método desligar servidor.
				}
			}
		}
       

        #endregion
    }
}
