namespace App
{
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Gives each tab its page: a GeckoBrowserView in a WindowsFormsHost, with the main window's
    /// certificate button handed to it. Selecting a tab updates the navigation buttons.
    /// </summary>
    class BrowserTabManager
    {
        TabControl tabControl;

        /// <summary>
        /// Makes the page of the tab that BrowserHost.Initialize made, on the favourite's address,
        /// else on the home page.
        /// </summary>
        public BrowserTabManager(ref Button backButton, ref Button forwardButton, ref TabControl tabControl, BrowserHost browserHost)
        {
            this.tabControl = tabControl;
            foreach (object item in tabControl.Items) {
                TabItem tab = item as TabItem;
                if (tab != null && tab.Content == null && !"+".Equals(tab.Header)) {
                    GeckoBrowserView page = CreateWindowPage(ref backButton, ref forwardButton, ref tab, browserHost);
                    tabControl.SelectedItem = tab;
                    // The page's navigation handlers use BrowserHost.GetInstance(), which is set
                    // once Initialize returns, so the first navigation waits for the dispatcher.
                    string url = BrowserState.Favorite != null ? BrowserState.Favorite.Url : BrowserState.HomeUrl;
                    tabControl.Dispatcher.BeginInvoke(new System.Action(() => page.Navigate(url)));
                    break;
                }
            }
            // Attached once the first tab is selected: BrowserHost holds its tab manager only
            // after this constructor returns.
            tabControl.SelectionChanged += (sender, e) => {
                if (e.Source == this.tabControl && browserHost.IsActive()) {
                    browserHost.UpdateButtons();
                }
            };
        }

        public GeckoBrowserView GetCurrentPage() {
            TabItem tab = tabControl.SelectedItem as TabItem;
            WindowsFormsHost host = tab == null ? null : tab.Content as WindowsFormsHost;
            return host == null ? null : host.Child as GeckoBrowserView;
        }

        /// <summary>
        /// A page on the home page, for a tab the user opened.
        /// </summary>
        public GeckoBrowserView CreatePage(ref Button backButton, ref Button forwardButton, ref TabItem tabItem, BrowserHost browserHost) {
            GeckoBrowserView page = CreateWindowPage(ref backButton, ref forwardButton, ref tabItem, browserHost);
            page.Navigate(BrowserState.HomeUrl);
            return page;
        }

        /// <summary>
        /// A page for a window that a page opens; the engine then loads its address.
        /// </summary>
        public GeckoBrowserView CreateWindowPage(ref Button backButton, ref Button forwardButton, ref TabItem tabItem, BrowserHost browserHost) {
            GeckoBrowserView page = new GeckoBrowserView(ref backButton, ref forwardButton, ref tabItem, browserHost);
            page.CertificateButton = MenuPrincipal.CertificateButton;
            tabItem.Content = new WindowsFormsHost { Child = page };
            return page;
        }
    }
}
