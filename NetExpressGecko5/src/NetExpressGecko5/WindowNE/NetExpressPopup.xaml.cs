/*
 * Hosts a Gecko browser control inside a WPF window so that pages which open new windows get a
 * popup window of their own. New builds the browser, wires its events, embeds it through a
 * WindowsFormsHost and shows the window. Each CreateWindow or CreateWindow2 request builds another
 * NetExpressPopup and hands its browser back to Gecko, so popups can chain. After each page load,
 * the window and the browser are resized from the URL or from the page's scroll size. The window
 * closes when its browser reports the window closed or is disposed.
 */
#pragma warning disable 1591

namespace NetExpressGecko5.WindowNE {
    using Gecko.Events;
    using System;
    
    
    /// <summary>
    /// Interaction logic for NetExpressPopup
    /// </summary>
    public partial class NetExpressPopup : System.Windows.Window {
        /// <summary>
        /// Popup created by the latest CreateWindow2 request; it stays null otherwise, and only the
        /// fixed-size branch of _newbg_configuraTamanho reads it.
        /// </summary>
        private NetExpressPopup _nepopup;
        
        /// <summary>
        /// Browser owned by this window; it is set only by New, so every handler below needs New to
        /// have run first.
        /// </summary>
        private NetExpressCore.NetExpressWebBrowserGecko _newbg;

        public NetExpressPopup() {
            InitializeComponent();
        }
        
        /// <summary>
        /// New Method
        /// </summary>
        public NetExpressCore.NetExpressWebBrowserGecko New() {
            NetExpressCommonUtils.Log.NetExpressLogInfo logPopUpCriar = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressPopup");
            logPopUpCriar.Funcao = "New";
            logPopUpCriar.log("Iniciando New");
            this._newbg = new NetExpressCore.NetExpressWebBrowserGecko();
            
            this._newbg.CreateWindow += new System.EventHandler<Gecko.GeckoCreateWindowEventArgs>(this._newbg_CreateWindow);
            this._newbg.CreateWindow2 += new System.EventHandler<Gecko.GeckoCreateWindow2EventArgs>(this._newbg_CreateWindow2);
            this._newbg.DocumentTitleChanged += new System.EventHandler(this._newbg_DocumentTitleChanged);
            this._newbg.Navigated += new System.EventHandler<Gecko.GeckoNavigatedEventArgs>(this._newbg_Navigated);
            this._newbg.DocumentCompleted += new System.EventHandler<Gecko.Events.GeckoDocumentCompletedEventArgs>(this._newbg_DocumentCompleted);
            this._newbg.WindowClosed += new System.EventHandler(this._newbg_WindowClosed);
            this._newbg.Disposed += new System.EventHandler(this._newbg_Disposed);
            this._newbg.NSSError += new EventHandler<GeckoNSSErrorEventArgs>(this._newbg_NSSError);
            // The browser starts at the window's current size minus 15 pixels, so a 500 by 400
            // window gives a 485 by 385 browser.
            this._newbg.Width = (int)this.Width - 15;
            this._newbg.Height = (int)this.Height - 15;
            this._newbg.Location = new System.Drawing.Point(1, 1);
            // WindowsFormsHost lets the Windows Forms browser control sit as the WPF window's
            // content.
            System.Windows.Forms.Integration.WindowsFormsHost formsHost = new System.Windows.Forms.Integration.WindowsFormsHost();
            formsHost.Child = this._newbg;
            this.Content = formsHost;
            this.Show();
            logPopUpCriar.log("Fim New");
            // Returned so that a CreateWindow handler can give it to Gecko as the target of the
            // new window.
            return _newbg;
        }

        private void _newbg_Navigated(object sender, Gecko.GeckoNavigatedEventArgs e)
        {
        }
        
        private void _newbg_CreateWindow(object sender, Gecko.GeckoCreateWindowEventArgs e)
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo logPopUp = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressPopUp");
            logPopUp.Funcao = "_newbg_CreateWindow";
            logPopUp.log("Iniciando _newbg_CreateWindow");
            // Unlike CreateWindow2, this handler does not keep the new popup in _nepopup.
            e.WebBrowser = new NetExpressPopup().New();
            logPopUp.log("Fim _newbg_CreateWindow");
        }

        private void _newbg_CreateWindow2(object sender, Gecko.GeckoCreateWindow2EventArgs e)
        {
            NetExpressCommonUtils.Log.NetExpressLogInfo logPopUp = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressPopUp");
            logPopUp.Funcao = "_newbg_CreateWindow2";
            logPopUp.log("Iniciando _newbg_CreateWindow2");
            // Overwrites any earlier reference, so only the newest popup is tracked.
            _nepopup = new NetExpressPopup();
            e.WebBrowser = _nepopup.New();
            logPopUp.log("Fim _newbg_CreateWindow2");
        }
        
        private void _newbg_DocumentTitleChanged(object sender, System.EventArgs e)
        {
            this.Title = this._newbg.DocumentTitle;
        }
        
        private void _newbg_DocumentCompleted(object sender, Gecko.Events.GeckoDocumentCompletedEventArgs e)
        {
            // Resizing runs before the title is set; an empty title falls back to the URL path,
            // for example "/a/b.html".
            _newbg_configuraTamanho();
            if (_newbg.DocumentTitle.Length > 0)
                this.Title = this._newbg.DocumentTitle;
            else
                this.Title = this._newbg.Url.AbsolutePath;
        }

        private void _newbg_configuraTamanho()
        {
            // Two known URL substrings get fixed sizes; for the first one, a popup opened from
            // this window through CreateWindow2 is also set to 800 by 800.
            if (_newbg.Url.ToString().Contains("bank.example/cartoes/loginCartao.jsf"))
            {
                this.Width = 755;
                this.Height = 600;
                if (_nepopup != null)
                {
                    _nepopup.Width = 800;
                    _nepopup.Height = 800;
                }
                _newbg.Width = 755;
                _newbg.Height = 600;
            }
            else if (_newbg.Url.ToString().Contains("chat.example/institucional199/chat5_fisica"))
            {
                this.Width = 420;
                this.Height = 530;
                _newbg.Width = 420;
                _newbg.Height = 530;
            }
            else
            {
                // Other pages are sized to their content plus margins: a body that scrolls 600 by
                // 400 gives 640 by 447 for both the browser and the window.
                int width = _newbg.Document.Body.ScrollWidth + 40;
                int height = _newbg.Document.Body.ScrollHeight + 47;
                _newbg.Width = width;
                _newbg.Height = height;

                this.Width = width;
                this.Height = height;
            }

            // Resets the control's origin to the same point that New uses.
            _newbg.Location = new System.Drawing.Point(1, 1);
        }
        
        private void _newbg_WindowClosed(object sender, System.EventArgs e)
        {
            this.Close();
        }
        
        private void _newbg_Disposed(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void _newbg_NSSError(object sender, Gecko.Events.GeckoNSSErrorEventArgs e)
        {
            global::App.GeckoBrowserView webbrowser = (global::App.GeckoBrowserView)sender;
            // For URIs under one https prefix, the certificate error is recorded as an override,
            // the same address is loaded again and the event is marked handled; other URIs are
            // left unhandled.
            if (e.Uri.AbsoluteUri.StartsWith("https://chat.example"))
            {
                Gecko.CertOverrideService.RememberRecentBadCert(e.Uri);
                webbrowser.Navigate(e.Uri.AbsoluteUri);
                e.Handled = true;
            }
        }
    }
}

#pragma warning restore 1591
