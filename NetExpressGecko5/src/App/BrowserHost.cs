/*
 * Keeps a WPF TabControl of browser tabs and the shared stop, reload, back and forward buttons in
 * step with the page in the selected tab. At start-up a "+" tab is added, and clicking it opens a
 * new tab. Each new tab is inserted just before the last item, gets a generated name and is handed
 * to a BrowserTabManager, which builds its page and reports the current page. Removing a tab first
 * moves the selection away, and opens a fresh tab once at most one item is left. The most recently
 * constructed host is reachable through the static GetInstance.
 */
namespace App {
    using NetExpressCommonUtils.Log;
    using NetExpressGecko5.Mensagens;
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows;

    class BrowserHost {
        TabItem addTabItem;
        TabControl tabControl;
        BrowserTabManager tabManager;
        Button stopButton;
        Button reloadButton;
        Button backButton;
        Button forwardButton;
        /// <summary>
        /// Set only at the end of the constructor, so GetInstance returns null until the first host
        /// has finished Initialize, and each later host replaces it.
        /// </summary>
        static BrowserHost instance;
        bool active = true;

        public BrowserHost(ref TabControl tabControl, ref Button stopButton, ref Button reloadButton, ref Button backButton, ref Button forwardButton) {
            this.tabControl = tabControl;
            this.stopButton = stopButton;
            this.reloadButton = reloadButton;
            this.backButton = backButton;
            this.forwardButton = forwardButton;
            Initialize();
            instance = this;
        }

        /// <summary>
        /// Static, so generated tab names keep counting across every host in the process; nothing
        /// here resets it.
        /// </summary>
        static int tabCounter = 0;

        public static BrowserHost GetInstance() {
            return instance;
        }

        /// <summary>
        /// Exactly one of the two buttons is visible at a time: a finished page shows reload, and a
        /// page still loading shows stop.
        /// </summary>
        public void SetPageLoaded(bool pageComplete) {
            if (pageComplete) {
                reloadButton.Visibility = Visibility.Visible;
                stopButton.Visibility = Visibility.Hidden;
            } else {
                stopButton.Visibility = Visibility.Visible;
                reloadButton.Visibility = Visibility.Hidden;
            }
        }

        public void Initialize() {
            // TabItem para o botao + de adicionar abas
            addTabItem = new TabItem();
            addTabItem.Header = "+";
            addTabItem.MouseLeftButtonUp += AddTabItem_MouseLeftButtonUp;
            // Inseri o Tab do botão mais na TabControl
            tabControl.Items.Insert(0, addTabItem);
            // Faz a carga da página inicial do browser
            CreateTabItem();
            // The manager is built only after the first tab exists, so that tab is created while
            // tabManager is still null; CreateTabItem does not touch it, but GetCurrentPage and
            // UpdateButtons need it set.
            tabManager = new BrowserTabManager(ref backButton, ref forwardButton, ref tabControl, this);
        }

        void AddTabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            AddNewTab();
        }

        /// <summary>
        /// Yields "tab0", "tab1" and so on, reading the shared counter before incrementing it, so
        /// each call returns a new name.
        /// </summary>
        string GetInitialTabName() {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "AbaBrowserControle");
            log.Funcao = "getInicialTabName";
            log.log("Iniciando getInicialTabName");

            string tabName = String.Format("tab{0}", tabCounter);
            log.log("tabName: " + tabName);

            // Avançando
            tabCounter++;

            log.log("Fim getInicialTabName");
            return tabName;
        }

        TabItem CreateTabItem() {
            // New tabs go at count - 1, just before the last item. For example, items [tab0, +]
            // give count 2, so the new tab lands at index 1, ahead of "+". Initialize inserts "+"
            // first, so count is at least 1 and the index is never negative.
            int count = tabControl.Items.Count;
            string tabName = GetInitialTabName();
            TabItem tab = new TabItem();
            tab.Header = AbaBrowserControleMensagem.TAB_HEADER;
            tab.Name = tabName;
            // FindResource searches the control's resource scope for the "TabHeader" key and
            // throws if it is not found; the cast gives null if the resource is not a
            // DataTemplate.
            tab.HeaderTemplate = tabControl.FindResource("TabHeader") as DataTemplate;
            tab.DataContext = new Canvas();
            tabControl.Items.Insert(count - 1, tab);
            return tab;
        }

        public GeckoBrowserView GetCurrentPage() {
            return tabManager.GetCurrentPage();
        }

        public bool IsActive() {
            return active;
        }

        /// <summary>
        /// Acts only when a tab is selected, has a header and the manager returns a current page;
        /// otherwise the buttons keep their last state. The page first refreshes back and forward,
        /// then isPageComplete chooses stop or reload.
        /// </summary>
        public void UpdateButtons() {
            TabItem tab = GetSelectedTab();
            if (tab != null) {
                if (tab.Header != null) {
                    GeckoBrowserView pagina = GetCurrentPage();
                    if (pagina != null) {
                        pagina.UpdateNavigationButtons(pagina);
                        if (pagina.isPageComplete) {
                            SetPageLoaded(true);
                        } else {
                            SetPageLoaded(false);
                        }
                    }
                }
            }
        }

        public TabItem GetSelectedTab() {
            TabItem tab = tabControl.SelectedItem as TabItem;
            return tab;
        }

        /// <summary>
        /// Differs from AddNewTab only in building the page through CreateWindowPage; it follows
        /// the same tab limit and returns null when refused.
        /// </summary>
        public GeckoBrowserView AddNewTabCreateWindow() {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "AbaBrowserControle");
            log.Funcao = "adicionarNovaAbaCreateWindow";
            log.log("Iniciando adicionarNovaAbaCreateWindow");

            log.log("ANA1");
            // The count includes the "+" tab, so at most five page tabs exist. With 5 items the
            // call goes ahead and reaches 6, and the next call is refused with a message and a
            // null result.
            if (tabControl.Items.Count >= 6) {
                log.log("ANA2");
                MessageBox.Show(AbaBrowserControleMensagem.LIMITE1);
                return null;
            }

            log.log("ANA3");
            TabItem tabItem = CreateTabItem();
            log.log("ANA4");
            GeckoBrowserView pagina = tabManager.CreateWindowPage(ref backButton, ref forwardButton, ref tabItem, this);
            log.log("ANA5");
            // Selection happens after the manager has attached the page, so the newly selected tab
            // already has its page.
            tabControl.SelectedItem = tabItem;
            return pagina;
        }

        public GeckoBrowserView AddNewTab() {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "AbaBrowserControle");
            log.Funcao = "adicionarNovaAba";
            log.log("Iniciando adicionarNovaAba");

            log.log("ANA1");
            if (tabControl.Items.Count >= 6) {
                log.log("ANA2");
                MessageBox.Show(AbaBrowserControleMensagem.LIMITE1);
                return null;
            }

            log.log("ANA3");
            TabItem tabItem = CreateTabItem();
            log.log("ANA4");
            GeckoBrowserView pagina = tabManager.CreatePage(ref backButton, ref forwardButton, ref tabItem, this);
            log.log("ANA5");
            tabControl.SelectedItem = tabItem;
            return pagina;
        }

        /// <summary>
        /// Removes without asking; DeleteTab runs the same steps only after a Yes/No confirmation.
        /// </summary>
        public void RemoveTab(TabItem tab) {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "AbaBrowserControle");
            log.Funcao = "deleteAbaBrowserBugOBBplus";
            log.log("Iniciando deleteAbaBrowserBugOBBplus");

            if (tab != null) {
                log.log("DAB1");
                TabItem selectedTab = tabControl.SelectedItem as TabItem;
                log.log("DAB2");
                // If the removed tab is the selected one, or nothing is selected, the selection
                // falls back to the first item before removal.
                if (selectedTab == null || selectedTab.Equals(tab)) {
                    log.log("DAB3");
                    selectedTab = tabControl.Items[0] as TabItem;
                }

                log.log("DAB4");
                //Set the selected tab
                tabControl.SelectedItem = selectedTab;
                log.log("DAB5");
                //Remove the tab we need to delete
                log.log("DAB6");
                tabControl.Items.Remove(tab);
                log.log("DAB7");
                // One item or fewer means only one tab, such as "+", or none remains, so a fresh
                // tab is opened; the five-tab limit cannot refuse it here.
                if (tabControl.Items.Count <= 1) {
                    log.log("DAB8");
                    AddNewTab();
                }
            }
            log.log("Fim deleteAbaBrowserBugOBBplus");
        }

        public void DeleteTab(TabItem tab) {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "AbaBrowserControle");
            log.Funcao = "deleteAbaBrowser";
            log.log("Iniciando deleteAbaBrowser");

            if (tab != null) {
                log.log("DAB1");
                // The tab's header text is formatted into the question; only Yes continues, and No
                // leaves the tabs unchanged.
                if (MessageBox.Show(
                    String.Format(AbaBrowserControleMensagem.PERGUNTA1, tab.Header.ToString()),
                    AbaBrowserControleMensagem.TITULO_PERGUNTA1,
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes) {

                    log.log("DAB1");
                    TabItem selectedTab = tabControl.SelectedItem as TabItem;
                    log.log("DAB2");
                    if (selectedTab == null || selectedTab.Equals(tab)) {
                        log.log("DAB3");
                        selectedTab = tabControl.Items[0] as TabItem;
                    }

                    log.log("DAB4");
                    //Set the selected tab
                    tabControl.SelectedItem = selectedTab;
                    log.log("DAB5");
                    //Remove the tab we need to delete
                    log.log("DAB6");
                    tabControl.Items.Remove(tab);
                    log.log("DAB7");
                    if (tabControl.Items.Count <= 1) {
                        log.log("DAB8");
                        AddNewTab();
                    }
                }
            }
            log.log("Fim deleteAbaBrowser");
        }
    }
}
