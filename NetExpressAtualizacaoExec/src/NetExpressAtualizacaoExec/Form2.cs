/*
 * Shows the progress of an installation. The constructor reads serialized installer parameters
 * from the file at dataPath and hands them to the shared NetExpressUpdaterComm instance. It then
 * shows that instance's events on a progress bar and a status label. The event subscriptions come
 * before ExecutarInstalacao so that events raised once installation starts are handled. The
 * handlers may run off the UI thread, so AlterarTela and AlterarProgresso marshal onto it with
 * Invoke. When the installation completes, a background thread waits five seconds and then exits
 * the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetExpressUpdaterUtil.Comm;
using NetExpressUpdaterUtil.Utils;
using NetExpressUpdaterUtil.Comm.Data.Events;
using NetExpressUpdaterUtil.Comm.Data;
using System.IO;
using System.Threading;

namespace NetExpressAtualizacaoExec
{
    public partial class Form2 : Form
    {
        string dataPath;
        public Form2(String dataPath)
        {
            InitializeComponent();

            this.dataPath = dataPath;

            this.pbUpdate.Minimum = 0;
            this.pbUpdate.Maximum = 100;

            this.pbUpdate.Value = 0;

            //Registra evento de eventos de atualização
            NetExpressUpdaterComm.Instance.ProgramExecutionStarted += new ProgramExecutionStartedEventHandler(_instance_ProgramExecutionStarted);
            NetExpressUpdaterComm.Instance.ProgramExecutionFailed += new ProgramExecutionFailedEventHandler(_instance_ProgramExecutionFailed);
            NetExpressUpdaterComm.Instance.StatusChanged += new StatusChangedEventHandler(_instance_StatusChanged);

            // FileMode.Open throws if the file does not exist; the buffer is sized to the file's
            // whole length before it is deserialized.
            FileStream fileStream = new FileStream(dataPath, FileMode.Open);
            byte[] buf = new byte[fileStream.Length];
            fileStream.Read(buf, 0, buf.Length);
            fileStream.Close();

            // The cast throws InvalidCastException if the deserialized object is not an
            // InstallerData.
            InstallerData updateParams = (InstallerData)Util.ByteArrayToObject(buf);

            NetExpressUpdaterComm.Instance.ExecutarInstalacao(updateParams);

        }

        private void _instance_StatusChanged(object sender, ProgramStatusEventArgs e)
        {
            // Only ProgressoUpdate and InstalacaoCompleta are acted on; every other feedback type
            // is ignored.
            if (e.Feedback.Tipo == FeedbackObj.TipoAcao.ProgressoUpdate)
            {
                AlterarProgresso(e.Feedback.Progresso);
            }
            else if (e.Feedback.Tipo == FeedbackObj.TipoAcao.InstalacaoCompleta)
            {
                // On completion the bar is forced to 100 and the finishing message is shown before
                // shutdown begins.
                AlterarProgresso(new ProgressoObj(100,Mensagens.INSTALACAO_FINALIZADA));
                // A separate thread keeps the five-second wait from blocking the caller that
                // raised the event.
                Thread t = new Thread(new ThreadStart(ThreadFinalizar));
                t.Start();
            }
        }

        private void _instance_ProgramExecutionFailed(object sender, EventArgs e)
        {
            AlterarTela(Mensagens.INSTALACAO_FALHA, Color.Black);
        }

        private void _instance_ProgramExecutionStarted(object sender, EventArgs e)
        {
            AlterarTela(Mensagens.INSTALACAO_INICIO, Color.Black);
        }

        private void AlterarTela(string texto, Color cor)
        {
            // When called from a non-UI thread, the method re-invokes itself on the UI thread
            // through the delegate, and that second call takes the else branch.
            if (this.lblError.InvokeRequired)
            {
                SetErrorCallback d = new SetErrorCallback(AlterarTela);
                this.lblError.Invoke(d, new object[] { texto, cor });
            }
            else
            {
                this.lblError.Text = texto;
                this.lblError.ForeColor = cor;
            }
        }

        private void AlterarProgresso(ProgressoObj progresso)
        {
            if (this.pbUpdate.InvokeRequired)
            {
                AlterarProgressoCallback d = new AlterarProgressoCallback(AlterarProgresso);
                this.pbUpdate.Invoke(d, new object[] { progresso });
            }
            else
            {
                // Progresso is truncated to int and must stay within the 0–100 range set in the
                // constructor, or the ProgressBar throws; for example, 42.7 gives a value of 42
                // and the text "42%".
                this.pbUpdate.Value = (int)progresso.Progresso;
                this.lblPercent.Text = (int)progresso.Progresso + "%";
                AlterarTela(progresso.Mensagem, Color.Black);
            }
        }

        private void ThreadFinalizar()
        {
            // The pause leaves the final message visible before Application.Exit closes the forms.
            Thread.Sleep(5000);
            Application.Exit();
        }

        private void Form2_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
