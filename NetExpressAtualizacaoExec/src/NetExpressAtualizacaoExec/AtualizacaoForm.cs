/*
 * Runs one installation and shows its progress in a small window. The constructor builds the UI,
 * subscribes handlers to the NetExpressUpdaterComm singleton, and builds an InstallerData in one
 * of two ways: from a "-InstallMode local_path <path>" argument triple, or by deserializing the
 * package file named by the first argument. It gives that data a random Identity and passes it to
 * ExecutarInstalacao. Status events from the comm instance are moved onto the UI thread with
 * Invoke, and progress and question events are filtered by Identity. Error or completion feedback,
 * or a startup exception, starts TerminarProcedimento, which shuts the comm down, waits five
 * seconds and kills the process.
 */
using NetExpressUpdaterUtil.Comm.Data;
using NetExpressUpdaterUtil.Comm.Data.Events;
using NetExpressUpdaterUtil.Comm;
using NetExpressUpdaterUtil.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Threading;
using LorneDex;
using App;

namespace NetExpressAtualizacaoExec
{
    public partial class AtualizacaoForm : Form
    {
        /// <summary>
        /// InitializeComponent must come before InitializeDoWork, which writes to a label it
        /// creates. The handlers and Logger are set before ExecutarInstalacao so that events raised
        /// by the installation reach this form.
        /// </summary>
        public AtualizacaoForm(string[] args)
        {
            AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), "Iniciando AtualizacaoForm");
            AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), ResourceStrings.DecodeString(1254));
            InitializeComponent();
            AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), ResourceStrings.DecodeString(1295));
            Icon = AppIcons.NetExpDocument;
            AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), ResourceStrings.DecodeString(1302));
            InitializeDoWork();
            AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), ResourceStrings.DecodeString(1309));
            NetExpressUpdaterComm.Instance.ProgramExecutionStarted += OnProgramExecutionStarted;
            NetExpressUpdaterComm.Instance.ProgramExecutionFailed += OnProgramExecutionFailed;
            NetExpressUpdaterComm.Instance.StatusChanged += InstallerStatusChanged;
            NetExpressUpdaterComm.Instance.QuestionWarningRequired += OnQuestionWarningRequired;
            NetExpressUpdaterComm.Instance.RunProgramRequired += OnRunProgramRequired;
            AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), "Processado funções de callback");
            NetExpressUpdaterComm.Instance.Logger = NetExpressAtualizacaoExec.Log.NetExpressAtualizacaoExecLogger.Instance;

            try
            {
                AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), "Argumentos inicializados: " + args[0]);
                // The first argument picks the mode. For example, "-InstallMode local_path C:\pkg"
                // builds the data through Execution with args[2]. Any other first argument is read
                // as the path of a serialized package file.
                if (args[0].Equals("-InstallMode"))
                {
                    // With any second argument other than "local_path", nothing is installed, and
                    // the code still goes on to File.Delete and Show.
                    if (args[1].Equals("local_path"))
                    {
                        installerData = Execution(args[2]);
                        NetExpressUpdaterComm.Instance.ExecutarInstalacao(installerData);
                    }
                }
                else
                {
                    // FileMode.Open throws if the file is absent, which sends control to the catch
                    // block below.
                    using (FileStream fs = new FileStream(args[0], FileMode.Open))
                    {
                        AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), "Lendo byte array para realizar desserialize do pacote");
                        // The buffer is sized to the whole file and filled by a single Read call.
                        byte[] bytes = new byte[fs.Length];

                        fs.Read(bytes, 0, bytes.Length);

                        Random random = new Random((int)DateTime.Now.Ticks);

                        AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), "Calculando data id para alias");

                        // The cast throws if the deserialized object is not an InstallerData; the
                        // catch block handles that.
                        installerData = (InstallerData)Util.ByteArrayToObject(bytes);

                        // Any Identity stored in the package is replaced. The event handlers
                        // compare feedback against this value to pick out this run's messages.
                        installerData.Identity = random.Next();

                        AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), ResourceStrings.DecodeString(1345));

                        NetExpressUpdaterComm.Instance.ExecutarInstalacao(installerData);

                        AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), "Finalizado procedimento de instalação");
                    }
                }

                // args[0] is deleted only after ExecutarInstalacao has returned without throwing.
                File.Delete(args[0]);
                Show();
            }
            catch (Exception ex)
            {
                // On any failure, the error is logged and the failure text is shown. Termination
                // then runs on its own thread so its five-second wait does not block the
                // constructor.
                AppLogger.Write("AtualizacaoForm", ResourceStrings.DecodeString(1168), ResourceStrings.DecodeString(1355), ex);
                OnProgramExecutionFailed(this, EventArgs.Empty);
                Thread x = new Thread(new ThreadStart(TerminarProcedimento));
                x.Start();
            }
        }

        /// <summary>
        /// The installation of a local signed package: a Cscript installer with feedback and no
        /// dependencies or packages.
        /// </summary>
        private InstallerData Execution(string caminho)
        {
            InstallerData data = new InstallerData();
            data.Caminho = caminho;
            data.Identity = new Random((int)DateTime.Now.Ticks).Next();
            data.Tipo = InstallerData.ProgramType.Cscript;
            data.HasFeedbackProgress = true;
            data.UpdateInfo = new UpdateInfo();
            return data;
        }

        /// <summary>
        /// Starts the requested program through the shell. This handler has no Identity check.
        /// Disposing the Process object after Start releases the local handle and leaves the
        /// started program running.
        /// </summary>
        private void OnRunProgramRequired(object sender, ProgramStatusEventArgs e)
        {
            System.Diagnostics.Process exec = new System.Diagnostics.Process();
            try
            {
                exec.StartInfo.FileName = e.Feedback.Programa.Caminho;
                exec.StartInfo.Arguments = e.Feedback.Programa.Argumentos;
                exec.StartInfo.UseShellExecute = true;
                exec.Start();
            }
            finally
            {
                if (exec != null)
                    exec.Dispose();
            }
        }

        /// <summary>
        /// Invoke is synchronous, so the thread raising the event waits until the user answers and
        /// the reply has been sent.
        /// </summary>
        private void OnQuestionWarningRequired(object sender, ProgramStatusEventArgs e)
        {
            if (e.Feedback.Identity == installerData.Identity)
            {
                Invoke(new MessageRequester(ShowMessageResult), new object[] { e.Feedback.Mensagem });
            }
        }

        /// <summary>
        /// Runs on the UI thread. The message box is owned by this form, and the user's choice goes
        /// back through EnviarRespostaMensagem.
        /// </summary>
        private void ShowMessageResult(MensagemObj message)
        {
            MensagemObj.MensagemObjResult result = Util.ShowMessageBoxWindowsForms(this, message);
            NetExpressUpdaterComm.Instance.EnviarRespostaMensagem(message, result);
        }

        /// <summary>
        /// Feedback is dispatched by Tipo. Only progress updates are filtered by Identity, while
        /// Erro and InstalacaoCompleta from any run end the process. For example, a Progresso of
        /// 42.7 is cast to 42 and shown as "42%".
        /// </summary>
        private void InstallerStatusChanged(object sender, ProgramStatusEventArgs e)
        {
            if (e.Feedback.Tipo == FeedbackObj.TipoAcao.ProgressoUpdate)
            {
                if (e.Feedback.Identity == installerData.Identity)
                {
                    // Both controls belong to the same form thread, so one Invoke through
                    // lblProgresso updates the label and the bar together.
                    if (lblProgresso.InvokeRequired || barraProgresso.InvokeRequired)
                    {
                        lblProgresso.Invoke(new ProgressUpdater(SetTextProgress), new object[] { (int)e.Feedback.Progresso.Progresso });
                    }
                    else
                    {
                        SetTextProgress((int)e.Feedback.Progresso.Progresso);
                    }

                    if (lblMensagemProgresso.InvokeRequired)
                    {
                        lblMensagemProgresso.Invoke(new TextUpdater(SetTextProgressMessage), new object[] { e.Feedback.Progresso.Mensagem });
                    }
                    else
                    {
                        SetTextProgressMessage(e.Feedback.Progresso.Mensagem);
                    }
                }
            }
            else if (e.Feedback.Tipo == FeedbackObj.TipoAcao.Erro)
            {
                if (lblMensagemProgresso.InvokeRequired)
                {
                    lblMensagemProgresso.Invoke(new TextUpdater(SetTextProgressMessage), new object[] { e.Feedback.Erro.Texto });
                }
                else
                {
                    SetTextProgressMessage(e.Feedback.Erro.Texto);
                }

                // Uses a separate thread so the wait inside TerminarProcedimento does not hold up
                // the thread that raised the event.
                Thread x = new Thread(new ThreadStart(TerminarProcedimento));
                x.Start();
            }
            else if (e.Feedback.Tipo == FeedbackObj.TipoAcao.InstalacaoCompleta)
            {
                // The success entry is logged through a LogInfo tied to the shared logger and this
                // form before the label text changes.
                LorneDex.LogInfo log = new LorneDex.LogInfo(NetExpressAtualizacaoExec.Log.NetExpressAtualizacaoExecLogger.Instance, this);
                log.Funcao = "OnSuccess";
                log.log("Procedimento finalizado com sucessso", LogLevel.DEBUG);
                if (lblMensagemProgresso.InvokeRequired)
                {
                    lblMensagemProgresso.Invoke(new TextUpdater(SetTextProgressMessage), new object[] { "Procedimento finalizado com sucesso" });
                }
                else
                {
                    SetTextProgressMessage("Procedimento finalizado com sucesso");
                }
                Thread x = new Thread(new ThreadStart(TerminarProcedimento));
                x.Start();
            }
        }

        /// <summary>
        /// Also called directly from the constructor's catch block, with this form as sender.
        /// </summary>
        private void OnProgramExecutionFailed(object sender, EventArgs e)
        {
            if (lblMensagemProgresso.InvokeRequired)
            {
                lblMensagemProgresso.Invoke(new TextUpdater(SetTextProgressMessage), new object[] { "Falha do procedimento" });
            }
            else
            {
                SetTextProgressMessage("Falha do procedimento");
            }
        }

        private void OnProgramExecutionStarted(object sender, EventArgs e)
        {
            if (lblMensagemProgresso.InvokeRequired)
            {
                lblMensagemProgresso.Invoke(new TextUpdater(SetTextProgressMessage), new object[] { "Inicializando Processamento" });
            }
            else
            {
                SetTextProgressMessage("Inicializando Processamento");
            }
        }

        /// <summary>
        /// ProgressBar.Value throws when given a value outside Minimum..Maximum. The designer sets
        /// neither, so the bar keeps its default range of 0 to 100.
        /// </summary>
        private void SetTextProgress(int progresso)
        {
            lblProgresso.Text = progresso + "%";
            barraProgresso.Value = progresso;
        }

        private void SetTextProgressMessage(string text)
        {
            lblMensagemProgresso.Text = text;
        }

        /// <summary>
        /// Replaces the "Atualizando os dados..." text set in the designer.
        /// </summary>
        private void InitializeDoWork()
        {
            lblMensagemProgresso.Text = "Iniciando";
        }

        /// <summary>
        /// The delegates match the method signatures that are passed to Control.Invoke.
        /// </summary>
        private delegate void TextUpdater(string texto);

        private delegate void ProgressUpdater(int porcentagem);

        private delegate void MessageRequester(MensagemObj mensagem);

        /// <summary>
        /// Encerrar runs first, then the last message stays on screen for five seconds. The process
        /// is then killed through a call marshaled onto the UI thread.
        /// </summary>
        private void TerminarProcedimento()
        {
            NetExpressUpdaterComm.Instance.Encerrar();
            System.Threading.Thread.Sleep(5000);
            if (this.InvokeRequired)
            {
                lblMensagemProgresso.Invoke(new TextUpdater(OnFinishSetText), new object[] { "" });
            }
            else
            {
                OnFinishSetText("");
            }
        }

        /// <summary>
        /// The string argument is ignored. Killing the process ends it at once, without raising
        /// FormClosed or disposing anything.
        /// </summary>
        private void OnFinishSetText(string str)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Releases the designer container when disposing, then defers to Form.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The icon loaded here from resources is later replaced by AppIcons.NetExpDocument in the
        /// constructor. The message label's Name is "lblProceso".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AtualizacaoForm));
            this.lblMensagemProgresso = new System.Windows.Forms.Label();
            this.barraProgresso = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.lblProgresso = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblProceso
            // 
            this.lblMensagemProgresso.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMensagemProgresso.Location = new System.Drawing.Point(119, 70);
            this.lblMensagemProgresso.Name = "lblProceso";
            this.lblMensagemProgresso.Size = new System.Drawing.Size(394, 83);
            this.lblMensagemProgresso.TabIndex = 1;
            this.lblMensagemProgresso.Text = "Atualizando os dados...";
            this.lblMensagemProgresso.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // barraProgresso
            // 
            this.barraProgresso.Location = new System.Drawing.Point(22, 44);
            this.barraProgresso.Name = "barraProgresso";
            this.barraProgresso.Size = new System.Drawing.Size(597, 23);
            this.barraProgresso.TabIndex = 2;
            // 
            // lblProgresso
            // 
            this.lblProgresso.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgresso.Location = new System.Drawing.Point(277, 9);
            this.lblProgresso.Name = "lblProgresso";
            this.lblProgresso.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgresso.Size = new System.Drawing.Size(82, 33);
            this.lblProgresso.TabIndex = 5;
            this.lblProgresso.Text = "0%";
            this.lblProgresso.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AtualizacaoForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 162);
            this.Controls.Add(this.lblProgresso);
            this.Controls.Add(this.barraProgresso);
            this.Controls.Add(this.lblMensagemProgresso);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AtualizacaoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NetExpress";
            this.FormClosed += new FormClosedEventHandler(this.AtualizacaoForm_FormClosed);
            this.ResumeLayout(false);
        }

        private Thread executionThread;
        /// <summary>
        /// Holds the current run's data. Its Identity is what the progress and question handlers
        /// compare incoming feedback against.
        /// </summary>
        private InstallerData installerData;
        private System.ComponentModel.IContainer components;
        private Label lblMensagemProgresso;
        private ProgressBar barraProgresso;
        private BackgroundWorker backgroundWorker;
        private Label lblProgresso;

        /// <summary>
        /// Closing the window kills the process immediately, even while an installation is still
        /// running.
        /// </summary>
        private void AtualizacaoForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }
}
