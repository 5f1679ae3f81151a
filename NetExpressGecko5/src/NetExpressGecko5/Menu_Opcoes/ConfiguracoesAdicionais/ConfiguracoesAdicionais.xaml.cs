/*
 * Dialog that turns the OBB server link on or off and, when it is on, takes a server and port,
 * registers the station with the service and stores the settings it sends back. Init fills the
 * fields from the stored ConfigOBBPlus when the window opens, and the check box handlers enable or
 * clear the fields. On OK, an unchecked box clears the stored config. A checked box runs
 * DataTreatment, which builds station data in ObtemInformacao, sends it through Processar, and
 * passes the reply to SalvarNaBaseDados to split, verify and save. The outcome sets the visibility
 * of the OBB image held by SessionState, and the window then closes.
 */
using App;

namespace NetExpressGecko5.Menu_Opcoes.ConfiguracoesAdicionais
{
    using System;
    using System.Net.NetworkInformation;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using NetExpressCommonUtils.Constantes;
    using NetExpressCommonUtils.DAO;
    using NetExpressCommonUtils.Entidade;
    using NetExpressCommonUtils.Log;

    using NetExpressGecko5.NetExpressOBB;

    using NetExpressRegra.OBBplus;
    using NetExpressRegra.OBBplus.OBB;

    /// <summary>
    /// Interaction logic for ConfiguracoesAdicionais.xaml
    /// </summary>
    public partial class ConfiguracoesAdicionais : Window
    {
        /// <summary>
        /// The within code.
        /// </summary>
        private bool withinCode = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfiguracoesAdicionais"/> class.
        /// </summary>
        /// <param name="ownerFromPrincipalWindow">
        /// The owner from principal window.
        /// </param>
        public ConfiguracoesAdicionais(Window ownerFromPrincipalWindow)
        {
            // Window style, size mode, start position and owner are set before
            // InitializeComponent, and Init runs after it because Init reads and writes the
            // controls it creates; the CA labels only trace progress in the log.
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ConfiguracoesAdicionais");
            log.Funcao = "ConfiguracoesAdicionais";
            log.log("Iniciando ConfiguracoesAdicionais");
            log.log("CA1");
            this.WindowStyle = WindowStyle.None;
            log.log("CA2");
            this.ResizeMode = ResizeMode.NoResize;
            log.log("CA3");
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            log.log("CA4");
            this.Owner = ownerFromPrincipalWindow;
            log.log("CA5");
            this.InitializeComponent();
            log.log("CA6");
            this.Init();
            log.log("Fim ConfiguracoesAdicionais");
        }

        /// <summary>
        /// The init.
        /// </summary>
        private void Init()
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ConfiguracoesAdicionais");
            log.Funcao = "Init";
            log.log("Iniciando Init");
            log.log("CA1");
            ConfigRepository configOBBplusBll = new ConfigRepository();
            log.log("CA2");
            ConfigOBBPlus configOBBPlus = configOBBplusBll.LoadObbConfig();
            log.log("CA3");
            // With no stored config, Init returns before touching the controls, so they keep their
            // XAML state and the fields are not disabled as they are in the Id <= 0 case.
            if (configOBBPlus == null)
            {
                return;
            }

            log.log("CA4");
            // An Id of zero or less counts as no active link: both fields are disabled and the
            // check box is left as it is.
            if (configOBBPlus.Id <= 0)
            {
                log.log("CA4.1");
                this.ChangeBoxState(false);
                return;
            }

            log.log("CA5");
            // A stored config with a positive Id, such as the Id 1 that SalvarNaBaseDados writes,
            // marks the link as on.
            this.ObbCheckBox.IsChecked = true;
            log.log("CA6");
            log.log("CA7");
            var uri = new ValoresOBB().GetUriToAccess(configOBBPlus.EndSrvObb, configOBBPlus.PtSrvObb.ToString());
            log.log("CA8");
            this.ServerTextBox.Text = uri.Scheme + "://" + uri.Host;
            log.log("CA9");
            this.PortTextBox.Text = configOBBPlus.PtSrvObb.ToString();
            log.log("Fim Init");
        }

        /// <summary>
        /// The ok button_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ConfiguracoesAdicionais");
            log.Funcao = "OkButton_Click";
            log.log("Iniciando OkButton_Click");
            log.log("OK1");
            // IsChecked is a nullable bool, so only an explicit false takes this branch, and a
            // null state goes to the else branch.
            if (this.ObbCheckBox.IsChecked == false)
            {
                log.log("OK2");
                log.log("OK3");
                ConfigRepository configOBBplusBll = new ConfigRepository();
                log.log("OK4");
                // Turning the link off deletes the stored settings and hides the OBB image.
                configOBBplusBll.ClearObbConfig();
                log.log("OK5");
                SessionState.GetInstance().ImgOBB.Visibility = Visibility.Hidden;
            }
            else
            {
                log.log("OK6");
                bool datatreatedok = true;
                // Any exception from DataTreatment, such as an empty port, a port above 65535, a
                // failed service call or an unparsable reply field, is shown to the user and
                // counted as failure.
                try
                {
                    log.log("OK7");
                    datatreatedok = this.DataTreatment();
                }
                catch (Exception erro)
                {
                    log.log("OK8: " + erro.StackTrace);
                    System.Windows.MessageBox.Show("Erro em tentativa de acesso ao servidor. Messagem: " + erro.Message);
                    datatreatedok = false;
                }

                log.log("OK9");
                if (datatreatedok)
                {
                    log.log("OK10");
                    SessionState.GetInstance().ImgOBB.Visibility = Visibility.Visible;
                }
                else
                {
                    log.log("OK10.1");
                    SessionState.GetInstance().ImgOBB.Visibility = Visibility.Hidden;
                }
            }

            log.log("OK15");
            // DialogResult is true on both branches, whether or not saving worked, so it only
            // tells the caller that OK was pressed.
            this.DialogResult = true;
            log.log("OK16");
            this.Close();
            log.log("OK17");
        }

        /// <summary>
        /// The cancel button_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes without touching the stored settings or the OBB image.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// The check obb_ checked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CheckOBB_Checked(object sender, RoutedEventArgs e)
        {
            this.ChangeBoxState(true);
        }

        /// <summary>
        /// The check obb_ unchecked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void CheckOBB_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking empties both fields, so the GotFocus handlers will fill in their defaults
            // again next time.
            this.ServerTextBox.Text = "";
            this.PortTextBox.Text = "";
            this.ChangeBoxState(false);
        }

        /// <summary>
        /// Checks whether the server field holds more than the protocol prefix.
        /// </summary>
        /// <returns>
        /// True when the server field is filled.
        /// </returns>
        private bool ServidorIsFilled()
        {
            string servidor = this.ServerTextBox.Text;
            if (servidor == string.Empty || servidor.ToLower().Trim() == "https://")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The data treatment.
        /// </summary>
        /// <returns>
        /// The data treatment.
        /// </returns>
        private bool DataTreatment()
        {
            // Empty input warns the user and returns false without calling the service or changing
            // the stored config.
            if (!this.ServidorIsFilled())
            {
                System.Windows.MessageBox.Show("Campo não preenchido corretamente!");
                return false;
            }

            var server = this.ServerTextBox.Text;
            var port = this.PortTextBox.Text;
            var serverURI = new UriBuilder(server);
            serverURI.Port = int.Parse(port);
            NetExpressOBBWSClient nwobb = MenuPrincipal.GetNetExpressServiceClient();
            obbDataObj obbinfo = this.ObtemInformacao(serverURI.Uri);
            // A reply containing @ERRO:, matched in any case, is shown to the user and clears the
            // stored settings; any other reply goes to SalvarNaBaseDados.
            string info = nwobb.Processar(obbinfo);
            if (info.ToUpper().Contains("@ERRO:"))
            {
                System.Windows.MessageBox.Show(info);
                ConfigRepository configOBBplusBll = new ConfigRepository();
                configOBBplusBll.ClearObbConfig();
                return false;
            }

            // A reply that fails the parsing or signature checks returns false, and the previously
            // stored config is left in place.
            if (!this.SalvarNaBaseDados(info))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The salvar na base dados.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <returns>
        /// The salvar na base dados.
        /// </returns>
        public bool SalvarNaBaseDados(string info)
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "ConfiguracoesAdicionais");
            log.Funcao = "SalvarNaBaseDados";
            log.log("Iniciando SalvarNaBaseDados");
            char quebra = ';';
            log.log("SBD1");
            // The reply must split into exactly 10 parts on semicolons, but only the first nine
            // are read; for example, "a;b;c;d;e;f;g;h;i;" has 10 parts, and the last one is empty.
            string[] lstobbplus = info.Split(quebra);
            log.log("SBD2");
            if (lstobbplus.Length != 10)
            {
                return false;
            }

            log.log("SBD3");
            ConfigOBBPlus configOBBPlus = new ConfigOBBPlus();
            log.log("SBD4");
            // The saved row always gets Id 1, which Init's Id > 0 test later reads as an active
            // link.
            configOBBPlus.Id = 1;
            log.log("SBD5");
            configOBBPlus.EndSrvObb = lstobbplus[0];
            log.log("SBD6");
            // int.Parse and bool.Parse throw on text they cannot read; when called from
            // DataTreatment, the exception reaches the catch in OkButton_Click.
            configOBBPlus.PtSrvObb = int.Parse(lstobbplus[1]);
            log.log("SBD7");
            configOBBPlus.IpLocSol = lstobbplus[2];
            log.log("SBD8");
            configOBBPlus.IpReq = lstobbplus[3];
            log.log("SBD9");
            configOBBPlus.MacLocSol = lstobbplus[4];
            log.log("SBD10");
            configOBBPlus.VersaoApp = lstobbplus[5];
            log.log("SBD11");
            configOBBPlus.IdInstObb = lstobbplus[6];
            log.log("SBD12");
            configOBBPlus.FlagObb = bool.Parse(lstobbplus[7]);
            log.log("SBD13");
            configOBBPlus.Ass = lstobbplus[8];
            log.log("SBD14");
            // The signature in part 8 is checked against the value GetValorAss computes from the
            // filled config, and on a mismatch nothing is saved.
            string content = new ValoresOBB().GetValorAss(configOBBPlus);
            log.log("SBD15");
            if (!new OBBValida().validarAssinatura(content, configOBBPlus.Ass))
            {
                log.log("SBD16");
                return false;
            }

            log.log("SBD17");
            ConfigRepository configOBBplusBll = new ConfigRepository();
            log.log("SBD18");
            configOBBplusBll.SaveObbConfig(new ConfigOBBPlusDAO(configOBBPlus));
            log.log("Fim SalvarNaBaseDados");
            return true;
        }

        /// <summary>
        /// The obtem informacao.
        /// </summary>
        /// <param name="serverURI">
        /// The server uri.
        /// </param>
        /// <returns>
        /// The station data to send to the server.
        /// </returns>
        private obbDataObj ObtemInformacao(System.Uri serverURI)
        {
            // Fills the request with the server host and port plus the local machine's IP and MAC
            // address, the flag and the app version.
            obbDataObj obbdata = new obbDataObj();
            InfoStation infostation = new InfoStation();
            NetworkInterface networkInterface = infostation.GetNetworkInterface();

            string machineName = infostation.GetMachineNameFromStation();
            string ipAddress = infostation.GetIpAddressFromStation(machineName);
            string macAddress = networkInterface.GetPhysicalAddress().ToString();
            string ip = serverURI.Host;

            StringBuilder result = new StringBuilder();
            result.Append("endSrvObb=" + ip);
            obbdata.strEndSrvObb = ip;
            result.Append("&");
            result.Append("ptSrvObb=" + serverURI.Port.ToString());
            obbdata.strPortaSrvObb = serverURI.Port.ToString();
            result.Append("&");
            result.Append("ipLocSol=" + ipAddress);
            obbdata.strIpLocSol = ipAddress;
            result.Append("&");
            result.Append("macLocSol=" + macAddress);
            obbdata.strMacLocSol = macAddress;
            result.Append("&");
            result.Append("Host=" + ip);
            // The request IP field is also set to the server host, not to a local address.
            obbdata.strIpRequisicao = ip;
            result.Append("&");

            // withinCode becomes true when the server host equals the local machine name or local
            // IP, compared trimmed and ignoring case, and it then stays true for the life of the
            // window; for example, host PC01 on machine pc01 sends True.
            if (!this.withinCode)
            {
                if (ip.Trim().ToUpper() == machineName.Trim().ToUpper()
                    || ip.Trim().ToUpper() == ipAddress.Trim().ToUpper())
                {
                    this.withinCode = true;
                }
            }

            // The flag is sent as the text True or False.
            string flag = this.withinCode.ToString();

            result.Append("flagObb=" + flag);
            obbdata.strFlagSrvObb = flag;
            result.Append("&");
            // The version is sent with its dots removed; for example, a VERSAO of 5.1.2 is sent as
            // 512.
            result.Append("versaoApp=" + NetExpressConstantes.VERSAO.Replace(".", ""));
            obbdata.strVersApp = NetExpressConstantes.VERSAO.Replace(".", "");
            return obbdata;
        }

        /// <summary>
        /// The servidor_ got focus.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void servidor_GotFocus(object sender, RoutedEventArgs e)
        {
            // The protocol is filled in only when the field is empty, so an address the user has
            // typed is never overwritten.
            string protocol = "https://";
            if (string.IsNullOrEmpty(ServerTextBox.Text))
            {
                ServerTextBox.Text = protocol;
            }
        }

        /// <summary>
        /// The porta_ preview text input.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void porta_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text that contains any non-digit is marked handled, so it never reaches the
            // port field.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// The porta_ got focus.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void porta_GotFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(PortTextBox.Text))
            {
                PortTextBox.Text = "443";
            }
        }

        /// <summary>
        /// The change box state.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        private void ChangeBoxState(bool value)
        {
            // Both entry fields are enabled or disabled together, and the check box itself stays
            // usable.
            ServerTextBox.IsEnabled = value;
            PortTextBox.IsEnabled = value;
        }
    }
}
