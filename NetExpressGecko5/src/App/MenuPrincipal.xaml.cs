namespace App
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using NetExpressGecko5.Menu_Opcoes.ConfiguracoesAdicionais;
    using NetExpressGecko5.Menu_Opcoes.Configuracao_da_Aplicacao;
    using NetExpressGecko5.NetExpressOBB;

    /// <summary>
    /// The main window: the tabs, the navigation buttons, the OBB indicator and the options menu.
    /// </summary>
    public partial class MenuPrincipal : Window
    {
        private BrowserHost browserHost;

        /// <summary>
        /// The certificate button that each page shows or hides.
        /// </summary>
        internal static Button CertificateButton { get; private set; }

        public MenuPrincipal()
        {
            InitializeComponent();
            CertificateButton = certificateButton;
            SessionState.GetInstance().ImgOBB = imgOBB;
            if (SessionState.GetInstance().ConfigObbPlus != null)
                imgOBB.Visibility = Visibility.Visible;
            browserHost = new BrowserHost(ref tabControl, ref stopButton, ref reloadButton, ref backButton, ref forwardButton);
        }

        /// <summary>
        /// The OBB service's client, on the endpoint "NetExpressOBBWS" of App.config.
        /// </summary>
        public static NetExpressOBBWSClient GetNetExpressServiceClient()
        {
            return new NetExpressOBBWSClient("NetExpressOBBWS");
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            OnCurrentPage(page => page.GoBack());
        }

        private void ForwardButton_Click(object sender, RoutedEventArgs e)
        {
            OnCurrentPage(page => page.GoForward());
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            OnCurrentPage(page => page.Stop());
        }

        private void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            OnCurrentPage(page => page.Reload());
        }

        private void CertificateButton_Click(object sender, RoutedEventArgs e)
        {
            OnCurrentPage(page => MessageBox.Show((page.IsCertificateValid() ? "Conexão segura (HTTPS): " : "Conexão não segura: ") + page.Url.Host, Messages.Title));
        }

        private void OnCurrentPage(System.Action<GeckoBrowserView> action)
        {
            GeckoBrowserView page = browserHost.GetCurrentPage();
            if (page != null)
                action(page);
        }

        private void CloseTabButton_Click(object sender, RoutedEventArgs e)
        {
            DependencyObject item = (DependencyObject)sender;
            while (item != null && !(item is TabItem))
                item = VisualTreeHelper.GetParent(item);
            browserHost.DeleteTab(item as TabItem);
        }

        private void ConfigAplicacao_Click(object sender, RoutedEventArgs e)
        {
            new ConfigAplicacao(this).ShowDialog();
        }

        private void ConfiguracoesAdicionais_Click(object sender, RoutedEventArgs e)
        {
            new ConfiguracoesAdicionais(this).ShowDialog();
        }
    }
}
