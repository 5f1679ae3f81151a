/*
 * Drives a borderless modal settings dialog that loads stored preferences into its controls when
 * it is constructed and writes them back only when OK is pressed. Two radio buttons and a checkbox
 * map to values held by App.ConfigRepository, with a fresh repository instance created for each
 * read or write. The Java choice works differently: its Checked handlers create or delete marker
 * files in the application folder at once, so those changes persist even on Cancel. Separate
 * buttons clear the browser cookies through the Cookie helper, with one retry, and remove the
 * stored favorite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
namespace NetExpressGecko5.Menu_Opcoes.Configuracao_da_Aplicacao
{
    /// <summary>
    /// Interaction logic for ConfigAplicacao.xaml
    /// </summary>
    public partial class ConfigAplicacao : Window
    {
        /// <summary>
        /// Set by padrao_Unchecked and never reset; while it stays false, ativarJavaEmbarcado shows
        /// nothing when OK is pressed.
        /// </summary>
        bool ended = false;

        public ConfigAplicacao(Window ownerFromPrincipalWindow)
        {
            //Não exibe o contorno da janela.
            WindowStyle = System.Windows.WindowStyle.None;

            //Define a forma que a janela irá se comportar quando retaifcar seu tamanho
            this.ResizeMode = System.Windows.ResizeMode.NoResize;

            //Define que a janela será iniciada no centro da tela.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // This dialog window will be a child of MainForm
            Owner = ownerFromPrincipalWindow;

            // Controls exist only after InitializeComponent, so the label texts and the loader
            // calls below must follow it.
            InitializeComponent();
            this.padraoRadioButton.Content = App.Messages.BROWSER_PADRAO;
            this.javaEnabledRadioButton.Content = App.Messages.BROWSER_FAVORITOS;

            // The loaders copy stored state into the controls; setting IsChecked here may raise
            // the controls' Checked and Unchecked handlers during construction, which can already
            // write marker files or set ended.
            this.marcarDefaultBrowser();
            this.marcarSePodeAbrirPopup();
            this.montarLabelCookieEFavorito();
            this.montarInformacoesJava();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Repository values are left untouched, but marker files already written by the Java
            // Checked handlers remain on disk after Cancel.
            DialogResult = false;
            Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Saves both repository values, then possibly shows the changed-option notice, and
            // only then closes with a true result.
            this.setarOpcaoSePodeAbrirPopup();
            this.setarOpcaoSePodeAbrirJanelaAutenticada();
            ativarJavaEmbarcado();
            DialogResult = true;
            Close();
        }

        private void setarOpcaoSePodeAbrirPopup()
        {
            bool ObterSePodeGerarPopap = false;
            // IsChecked is a bool?, so comparing it with true treats a null state as false; the
            // value is stored as the lowercase text "true" or "false".
            if (javaEnabledRadioButton.IsChecked == true)
            {
                ObterSePodeGerarPopap = true;
            }
            App.ConfigRepository parametrosManager = new App.ConfigRepository();
            parametrosManager.SaveCookieLimit(ObterSePodeGerarPopap.ToString().Trim().ToLower());


        }


        private void setarOpcaoSePodeAbrirJanelaAutenticada()
        {
            // Starts as true and becomes false only when IsChecked is exactly false, so a null
            // state counts as true, which is the opposite of the radio-button test above.
            bool ObterSePodeGerarOTeclado = true;
            if (confirmCheckBox.IsChecked == false)
            {
                ObterSePodeGerarOTeclado = false;
            }
            App.ConfigRepository parametrosManager = new App.ConfigRepository();
            parametrosManager.SaveInitialFavorite(ObterSePodeGerarOTeclado.ToString().Trim().ToLower());


        }

        private void marcarDefaultBrowser()
        {
            App.ConfigRepository parametrosManager = new App.ConfigRepository();
            // The cookie-limit flag decides which of the two radio buttons starts checked; one of
            // them is set in either case.
            bool limiteCookieAtivo = parametrosManager.IsCookieLimitEnabled();

            if (limiteCookieAtivo)
            {
                javaEnabledRadioButton.IsChecked = true;
            }
            else
            {
                padraoRadioButton.IsChecked = true;
            }
        }

        private void marcarSePodeAbrirPopup()
        {
            App.ConfigRepository parametrosManager = new App.ConfigRepository();
            int tipoPermissaoPopap = parametrosManager.GetInitialFavorite();

            // Values above 1 leave the box unchecked: for example, 2 gives unchecked, while 0 or 1
            // give checked.
            if (tipoPermissaoPopap > 1)
            {
                confirmCheckBox.IsChecked = false;
            }
            else
            {
                confirmCheckBox.IsChecked = true;
            }
        }

        private void montarLabelCookieEFavorito()
        {
            App.ConfigRepository parametrosManager = new App.ConfigRepository();
            NetExpressCommonUtils.Entidade.Favorito retornoFavorito = parametrosManager.LoadFavorite();
            // An Id of zero or less is treated as no stored favorite, and the label shows the
            // placeholder text instead.
            if (retornoFavorito.Id > 0)
            {
                favoriteLabel.Content = retornoFavorito.Url;
            }
            else
            {
                favoriteLabel.Content = "SEM FAVORITO!";
            }
            
        }

        /// <summary>
        /// Método que realiza a operação de deleção de cookies do componente geckofx, verificando a quantidade
        /// de linhas na tabela de cookies antes e depois de cada tentativa.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void limpaCookies_Click(object sender, RoutedEventArgs e)
        {
            NetExpressGecko5.Menu_Opcoes.Configuracao_da_Aplicacao.ConfiguracaoCookie.Cookie cookieUtils;

            MessageBoxResult messageBoxResultCookie =
                MessageBox.Show(
                "Gostaria de limpar os Cookies do Aplicativo Zenleria?",
                "Aplicativo Zenleria",
                MessageBoxButton.YesNo);
            // Answering No leaves the cookies untouched and shows no further message.
            if (messageBoxResultCookie == MessageBoxResult.No)
            {
                return;
            }

            cookieUtils = new ConfiguracaoCookie.Cookie();

            // x counts attempts: it starts at 1 and is incremented after each one, so the
            // condition x < 3 allows at most two LimparCookie calls.
            int x = 1;
            int valorQueNaoZerou = 0;
            do
            {
                //Executa a limpeza dos cookie que estão no componente geckofx.
                cookieUtils.LimparCookie();

                x++;

                // A row count of zero after removal ends with success, reporting the larger of the
                // first attempt's before-count and the current one. For example, first attempt
                // before 5 and after 3, then second attempt before 7 and after 0, shows 7; if the
                // second before-count were 2, it shows 5.
                if (cookieUtils.NumeroLinhasDepois <= 0)
                {
                    //Apenas métodos exibi a quantidade de cookies que foram apagados na checagem antes do processo.
                    if (valorQueNaoZerou <= cookieUtils.NumeroLinhasAntes)
                    {
                        valorQueNaoZerou = cookieUtils.NumeroLinhasAntes;    
                    }
                    
                    MessageBox.Show(
                        "Foram " + valorQueNaoZerou + " cookie(s) removido(s) com sucesso.",
                        "Aplicativo Zenleria");
                    return;
                }
                else
                {
                    //Atribui o primeiro valor que não zera na deleção da tabela.
                    valorQueNaoZerou = cookieUtils.NumeroLinhasAntes;
                }

            } while (x < 3);


            // Reached only when both attempts still left rows in the cookie table.
            MessageBox.Show(
                    "Cookies não foram removidos com sucesso.",
                    "Aplicativo Zenleria");

        }

        private void removerFavorito_Click(object sender, RoutedEventArgs e)
        {
            App.ConfigRepository parametroManager = new App.ConfigRepository();
            // Clears both the stored favorites and the in-memory one, then re-reads the repository
            // so the label reflects what LoadFavorite now returns.
            parametroManager.ClearFavorites();
            App.BrowserState.Favorite = null;
            this.montarLabelCookieEFavorito();
        }

        private void montarInformacoesJava()
        {
            // Fills the version label first, then the status labels, and last the radio selection,
            // whose Checked handlers can touch marker files.
            this.javaVersionLabel.Content = verificarVersaoJavaMaquina();
            this.verificarAtivacaoOpcaoJavaEmbarcado();
            this.infoSettedOpcoesJavaEmbarcado();
        }

        private void infoSettedOpcoesJavaEmbarcado()
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo niloJE = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "ConfigAplicacao");
            niloJE.Funcao = "infoSettedOpcoesJavaEmbarcado";
            niloJE.log("Iniciando infoSettedOpcoesJavaEmbarcado");
            if (NetExpressRegra.Java.JavaInfo.jvChave == null)
            {
                niloJE.log("Chavejv é nula!");
            }
            // With no key, or with the manual reset flag set, both manual choices are disabled and
            // automatic is forced; if automatico_Checked runs for it, any marker file is deleted.
            if (NetExpressRegra.Java.JavaInfo.jvChave == null || NetExpressRegra.Java.JavaInfo.jvChave.ResetArquivoManual == true)
            {
                this.jvMaquinaRadioButton.IsEnabled = false;
                this.jvEmbarcadoRadioButton.IsEnabled = false;
                this.automaticRadioButton.IsChecked = true;
            }
            else if (File.Exists(
                System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, "1000.1")))
            {
                // Marker file 1000.1 takes precedence over 2000.2 when both exist; checking the
                // radio button raises its Checked handler, which finds the file already present
                // and does nothing.
                niloJE.log("Arquivo 1000.1 presente.");
                niloJE.log("Disable1 Jva.");
                this.jvMaquinaRadioButton.IsChecked = true;
            }
            else if
                (File.Exists(System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER, "2000.2")))
            {
                niloJE.log("Arquivo 2000.2 presente.");
                niloJE.log("Open1 Jva.");
                this.jvEmbarcadoRadioButton.IsChecked = true;
            }
            else
            {
                // No marker file means the automatic option.
                this.automaticRadioButton.IsChecked = true;
            }

            niloJE.log("Fim infoSettedOpcoesJavaEmbarcado");
           
        }

        private void verificarAtivacaoOpcaoJavaEmbarcado()
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo niloVAOJE = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "ConfigAplicacao");
            niloVAOJE.Funcao = "verificarAtivacaoOpcaoJavaEmbarcado";
            niloVAOJE.log("Iniciando verificarAtivacaoOpcaoJavaEmbarcado");
            
            // Defaults to NÃO and switches to SIM only when the shared podeLigarJavaEmbarcado flag
            // is set.
            this.javaEmbarcadoLabel.Content = "NÃO";

            niloVAOJE.log("VAOJE 1");

            if (NetExpressRegra.Java.JavaInfo.podeLigarJavaEmbarcado)
            {
                this.javaEmbarcadoLabel.Content = "SIM";
                niloVAOJE.log("VAOJE 2");
            }

            this.updaterStatusLabel.Content = verificarServicoNEUp();

            niloVAOJE.log("Fim verificarAtivacaoOpcaoJavaEmbarcado");

        }

        private string verificarServicoNEUp()
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo niloVServNEup = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "ConfigAplicacao");
            niloVServNEup.Funcao = "verificarServicoNEUp";
            niloVServNEup.log("Iniciando verificarServicoNEUp");

            niloVServNEup.log("SU1");

            NetExpressCommonUtils.ServicesUtils sUtils = new NetExpressCommonUtils.ServicesUtils();

            niloVServNEup.log("SU2");

            // The numeric status code returned here is translated into display text by the switch
            // below.
            int status = sUtils.checkServiceStatus("NetExpress Updater");

            niloVServNEup.log("SU3");

            // For example, status 2 yields Parado; any value outside 0 to 5 falls through to the
            // default text.
            switch (status)
            {
                case 0:
                    niloVServNEup.log("SU4");
                    return "Item não localizado";
                case 1:
                    niloVServNEup.log("SU5");
                    return "Em operação";
                case 2:
                    niloVServNEup.log("SU6");
                    return "Parado";
                case 3:
                    niloVServNEup.log("SU7");
                    return "Pausado";
                case 4:
                    niloVServNEup.log("SU8");
                    return "Parando";
                case 5:
                    niloVServNEup.log("SU9");
                    return "Iniciando";
                default:
                    niloVServNEup.log("SU10");
                    return "Alterando Status";
            }
        }

        private string verificarVersaoJavaMaquina()
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo niloVVJM = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "ConfigAplicacao");
            niloVVJM.Funcao = "verificarVersaoJavaMaquina";
            niloVVJM.log("Iniciando verificarVersaoJavaMaquina");
            string returnJavaVersion = "";

            // Any exception from running the check or parsing its output is logged and replaced by
            // the invalid-configuration message, so building the dialog continues.
            try
            {
                NetExpressRegra.JvJson.JvCheckVersion jvCheckVersionProcess = new NetExpressRegra.JvJson.JvCheckVersion();
                niloVVJM.log("vvjm 1");
                List<string> newReturns = jvCheckVersionProcess.returnJvCheckVersion();
                niloVVJM.log("vvjm 2");
                returnJavaVersion = new NetExpressRegra.JvJson.JvAnalize().parserToReturnJavaVersion(newReturns);
                niloVVJM.log("vvjm 3: " + returnJavaVersion);
                // A null or empty parse result means no version was found, so the not-configured
                // message is shown instead.
                returnJavaVersion = string.IsNullOrEmpty(returnJavaVersion) ? App.Messages.JAVA_JV_NAO_CONFIGURADO : returnJavaVersion;
                niloVVJM.log("vvjm 4: " + returnJavaVersion);

            }
            catch (Exception e)
            {
                niloVVJM.log("Erro mensagem: " + e.Message);
                niloVVJM.log("Erro Stacktrace: " + e.StackTrace);
                returnJavaVersion = App.Messages.JAVA_JVER_CONFIG_INVALIDO;
            }

            niloVVJM.log("Fim verificarVersaoJavaMaquina");
            return returnJavaVersion;
        }

        private void automatico_Checked(object sender, RoutedEventArgs e)
        {
            string diskFile1000 = System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER,
                                                                                                    "1000.1");
            string diskFile2000 = System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER,
                                                                                                    "2000.2");
            // Deletes whichever marker file exists and leaves neither, which
            // infoSettedOpcoesJavaEmbarcado reads as the automatic option on the next opening.
            if (File.Exists(diskFile1000) || File.Exists(diskFile2000))
            {
                this.apagarArquivosDeTratativaDeJava();
            }
        }

        private void apagarArquivosDeTratativaDeJava()
        {
            string diskFile1000 = System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER,
                                                                                                    "1000.1");
            string diskFile2000 = System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER,
                                                                                                    "2000.2");
            if (File.Exists(diskFile1000))
            {
                deletarArquivo(diskFile1000);
            }

            if (File.Exists(diskFile2000))
            {
                deletarArquivo(diskFile2000);
            }
        }


        private void deletarArquivo(string src)
        {
            File.Delete(src);
        }

        private void criarArquivo(String source)
        {
            // File.Create returns an open FileStream; closing it at once releases the handle so
            // the empty file can later be checked and deleted.
            File.Create(source).Close();
        }

        private void jvEmbarcado_Checked(object sender, RoutedEventArgs e)
        {
            string diskFile2000 = System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER,
                                                                                                    "2000.2");
            // An existing file means this option is already in force; otherwise both markers are
            // removed first so that only 2000.2 remains.
            if (!File.Exists(diskFile2000))
            {
                this.apagarArquivosDeTratativaDeJava();
                criarArquivo(diskFile2000);
            }
        }

        private void jvMaquina_Checked(object sender, RoutedEventArgs e)
        {
            string diskFile1000 = System.IO.Path.Combine(NetExpressCommonUtils.Constantes.NetExpressConstantes.APPLICATION_USED_FOLDER,
                                                                                                    "1000.1");
            // Mirrors jvEmbarcado_Checked, leaving 1000.1 as the only marker file.
            if (!File.Exists(diskFile1000))
            {
                this.apagarArquivosDeTratativaDeJava();
                criarArquivo(diskFile1000);
            }
        }

        private void ativarJavaEmbarcado()
        {
            // The notice appears only after padrao_Unchecked has run at least once during this
            // dialog's lifetime, whatever the final selection is.
            if (!ended)
            {
                return;
            }

            MessageBox.Show(
                            App.Messages.JV_OPCAO_ABRIR_CONFIG_ALTERADO
                );
            
        }

        private void padrao_Unchecked(object sender, RoutedEventArgs e)
        {
            // Any uncheck routed to this handler arms the OK notice, including one raised while
            // the constructor loads the settings.
            ended = true;
        }
    }
}
