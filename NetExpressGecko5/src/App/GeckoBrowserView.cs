/*
 * Hosts one Gecko browser inside a WPF tab and adds the app's navigation rules, popup routing,
 * download saving and tab-closing behavior on top of NetExpressWebBrowserGecko. Every navigation
 * goes through RunNavigating, which checks the URL against DomainXmlProcessor, can cancel it with
 * a message, and switches the embedded Java on or off. Popups are handled in two steps:
 * Browser_CreateWindow2 inspects the requested URI and records its decision in flags and
 * navigationState, then Browser_CreateWindow reads that state to open a new host tab, reuse this
 * browser or leave the window unassigned. Navigated and DocumentCompleted show and hide the tab's
 * loading canvas, and that canvas in turn drives the back, forward and certificate buttons.
 * Certain clicks and result URLs close the host's selected tab.
 */
using Gecko;
using Gecko.Events;
using NetExpressCore;
using NetExpressGecko5.NetExpressGecko;
using NetExpressGecko5.WindowNE;
using NetExpressRegra.Java;
using NetExpressRegra.JvJson;
using NetExpressRegra.OBBplus;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace App
{
    /// <summary>
    /// Each instance serves one tab. The buttons and BrowserHost it receives are UI owned
    /// elsewhere, and it updates them from the Gecko events it subscribes to in the constructor.
    /// </summary>
    class GeckoBrowserView  : NetExpressWebBrowserGecko
	{
		/// <summary>
		/// Tab this view lives in. Its DataContext must be a Canvas, used as the loading overlay,
		/// because the Navigated and DocumentCompleted handlers cast it with as and use the result
		/// without a null check.
		/// </summary>
		private TabItem tabItem;

		/// <summary>
		/// The back and forward buttons are enabled or disabled from a browser's history in
		/// UpdateNavigationButtons.
		/// </summary>
		private Button backButton;

		private Button forwardButton;

		/// <summary>
		/// Optional: UpdateCertificateButton does nothing while this is null, so it can be assigned
		/// after construction through CertificateButton.
		/// </summary>
		private Button certificateButton;

		/// <summary>
		/// Set by Browser_CreateWindow2 and read by Browser_CreateWindow. False means the next
		/// popup goes to a new host tab, and Browser_CreateWindow flips it back to true after
		/// opening that tab.
		/// </summary>
		private bool openInCurrentBrowser;

		/// <summary>
		/// When true, Browser_CreateWindow returns without assigning a browser to the popup, unless
		/// a redirect is pending.
		/// </summary>
		private bool ignoreNewWindow;

		/// <summary>
		/// When true and no tab is opened, Browser_CreateWindow leaves e.WebBrowser as it arrived
		/// instead of setting it to this view. It is reset at the end of Browser_CreateWindow,
		/// except on that method's early return.
		/// </summary>
		private bool keepWindowUnassigned;

		/// <summary>
		/// Static, so shared by all views: holds the Url of the browser most recently assigned to a
		/// popup by Browser_CreateWindow.
		/// </summary>
		private static string lastWindowUrl;

		/// <summary>
		/// A struct held in a field, so the writes through this.navigationState change it in place.
		/// Exposing it as a property would make those member assignments a compile error.
		/// </summary>
		private NavigationState navigationState;

		private BrowserHost browserHost;

		/// <summary>
		/// Static counter that lets only the first constructed view subscribe to the static
		/// LauncherDialog.Download event. OnLauncherDialogDownload is therefore attached once,
		/// however many views are created, and it runs on that first instance.
		/// </summary>
		private static int downloadHandlerCount = 0;

		private event NovaAbaRequeridaHandler NovaAbaRequerida;

		public Button CertificateButton
		{
			get
			{
				return this.certificateButton;
			}
			set
			{
				this.certificateButton = value;
			}
		}

		/// <summary>
		/// Subscribes all handlers before ApplyCommonSettings, and clears IsRedirectPending so the
		/// first popup is not sent to an empty redirect. The ref parameters are only read here.
		/// </summary>
		public GeckoBrowserView(ref Button backButton, ref Button forwardButton, ref TabItem tabItem, BrowserHost browserHost)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "NetExpressWebBrowserGeckoInView";
			netExpressLogInfo.log("Iniciando NetExpressWebBrowserGeckoInView");
			this.navigationState.IsRedirectPending = false;
			netExpressLogInfo.log("NWBGIV1");
			this.tabItem = tabItem;
			this.backButton = backButton;
			this.forwardButton = forwardButton;
			this.browserHost = browserHost;
			netExpressLogInfo.log("NWBGIV2");
			base.DocumentTitleChanged += this.Browser_DocumentTitleChanged;
			base.DocumentCompleted += this.Browser_DocumentCompleted;
			base.Navigating += this.Browser_Navigating;
			base.Navigated += this.Browser_Navigated;
			netExpressLogInfo.log("NWBGIV3");
			base.CreateWindow += this.Browser_CreateWindow;
			base.CreateWindow2 += this.Browser_CreateWindow2;
			base.DomClick += this.Browser_DomClick;
			netExpressLogInfo.log("NWBGIV4");
			// The counter is incremented only inside this branch, so after the first view it stays
			// at 1 and every later view skips the subscription.
			if (GeckoBrowserView.downloadHandlerCount <= 0)
			{
				LauncherDialog.Download += this.OnLauncherDialogDownload;
				GeckoBrowserView.downloadHandlerCount++;
			}
			netExpressLogInfo.log("NWBGIV5");
			this.ApplyCommonSettings();
			netExpressLogInfo.log("Fim NetExpressWebBrowserGeckoInView");
		}

		/// <summary>
		/// Closes the selected tab when a click on an app page hits an element shaped like the
		/// site's exit or close control.
		/// </summary>
		private void Browser_DomClick(object sender, DomMouseEventArgs e)
		{
			string title;
			string classe;
			string value;
			string href;
			string onclick;
			if (sender != null && e != null && e.Target != null)
			{
				if (sender is NetExpressWebBrowserGecko)
				{
					NetExpressWebBrowserGecko netExpressWebBrowserGecko;
					if ((netExpressWebBrowserGecko = (sender as NetExpressWebBrowserGecko)) != null)
					{
						string urlOBB = netExpressWebBrowserGecko.Url.ToString();
						// Only clicks on pages that OBBValida accepts are examined; clicks on any
						// other page are ignored.
						if (new OBBValida().validaUrlOBB(urlOBB))
						{
							GeckoElement geckoElement = e.Target.CastToGeckoElement();
							title = geckoElement.GetAttribute("title");
							// A missing attribute becomes the text "null". The "null" alternatives
							// below therefore accept elements that lack class, value or onclick.
							title = ((title == null) ? "null" : title);
							classe = geckoElement.GetAttribute("class");
							classe = ((classe == null) ? "null" : classe);
							value = geckoElement.GetAttribute("value");
							value = ((value == null) ? "null" : value);
							href = geckoElement.GetAttribute("href");
							href = ((href == null) ? "null" : href);
							onclick = geckoElement.GetAttribute("onclick");
							onclick = ((onclick == null) ? "null" : onclick);
							// All five attribute tests must pass. href has no "null" alternative,
							// so the element must carry an href containing "javascript:;" or
							// "postUrl". Example: title "Sair do sistema", no class, no value,
							// href "javascript:;" and no onclick passes.
							if (geckoElement != null && (title.Contains("Fechar") || title.Contains("Sair") || title.Contains("Voltar")) && (classe.Contains("lnkSair") || classe.Contains("btn-fechar") || classe.Contains("null")) && (value.Contains("Sair")|| value.Contains("null")) && (href.Contains("javascript:;")|| href.Contains("postUrl")) && (onclick.Contains("javascript:fecharSessao();") || onclick.Contains("null")))
							{
								this.CloseCurrentTab();
							}

						}
					}
				}

			}
		}

		protected void OnLauncherDialogDownload(object sender, LauncherDialogEvent e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "LauncherDialog_Download";
			netExpressLogInfo.log("Iniciando LauncherDialog_Download");
			netExpressLogInfo.log("SF1");
			Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
			netExpressLogInfo.log("SF2");
			saveFileDialog.FileName = e.Filename;
			netExpressLogInfo.log("SF3");
			string[] partesNome = e.Filename.Split('.');
			netExpressLogInfo.log("SF4");
			string extensao = "." + partesNome[partesNome.Length - 1];
			netExpressLogInfo.log("SF5");
			saveFileDialog.Filter = "Arquivos " + partesNome[partesNome.Length - 1] + " (*" + extensao + ")|*" + extensao + "|Todos os arquivos (*.*)|*.*";
			netExpressLogInfo.log("SF6");
			bool? confirmado = false;
			// If the dialog throws, confirmado stays false and the download is cancelled below instead
			// of being left pending.
			try
			{
				confirmado = saveFileDialog.ShowDialog(System.Windows.Application.Current.MainWindow);
			}
			catch (Exception ex)
			{
				netExpressLogInfo.log("SF7" + ex.Message);
				netExpressLogInfo.log("SF7" + ex.StackTrace);
			}
			// ShowDialog returns bool?, and only an explicit true saves. Cancel, closing the
			// dialog, or a null result all cancel the download.
			if (confirmado == true)
			{
				netExpressLogInfo.log("SF7");
				this.SaveFile(e, saveFileDialog.FileName);
			}
			else
			{
				e.Cancel();
			}
			netExpressLogInfo.log("Fim LauncherDialog_Download");
		}

		/// <summary>
		/// Wraps the chosen path in an XPCOM local file and hands it to the helper app launcher's
		/// SaveToDisk. The nsAString is disposed right after InitWithPath, before SaveToDisk runs.
		/// </summary>
		private nsILocalFile SaveFile(LauncherDialogEvent launcherEvent, string filePath)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "saveFile";
			netExpressLogInfo.log("Iniciando saveFile");
			netExpressLogInfo.log("SF1");
			nsILocalFile nsILocalFile = Xpcom.CreateInstance<nsILocalFile>("@mozilla.org/file/local;1");
			netExpressLogInfo.log("SF2");
			using (nsAString nsAString = new nsAString(filePath))
			{
				netExpressLogInfo.log("SF3");
				nsILocalFile.InitWithPath(nsAString);
			}
			netExpressLogInfo.log("SF4");
			launcherEvent.HelperAppLauncher.SaveToDisk(nsILocalFile, false);
			netExpressLogInfo.log("Fim saveFile");
			return nsILocalFile;
		}

		public bool IsCertificateValid()
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "getIsValidCertificate";
			netExpressLogInfo.log("Iniciando getIsValidCertificate");
			this.ValidateHttps(base.Url);
			return this.certificateIsValid;
		}

		/// <summary>
		/// A popup counts as trusted when its target URI or the opener's current Url passes
		/// validaUrlOBB, and the target does not contain about:blank.
		/// </summary>
		private bool IsTrustedPopup(GeckoCreateWindow2EventArgs e)
		{
			OBBValida oBBValida = new OBBValida();
			return (oBBValida.validaUrlOBB(e.Uri.ToString()) || oBBValida.validaUrlOBB(e.WebBrowser.Url.ToString())) && !e.Uri.ToString().Contains("about:blank");
		}

		/// <summary>
		/// First of the two popup events. It creates nothing; it sets openInCurrentBrowser,
		/// ignoreNewWindow, keepWindowUnassigned and navigationState for Browser_CreateWindow to
		/// act on, and sets e.WebBrowser to this view.
		/// </summary>
		private void Browser_CreateWindow2(object sender, GeckoCreateWindow2EventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "NetExpressWebBrowserGeckoInView_CreateWindow2";
			netExpressLogInfo.log("Iniciando NetExpressWebBrowserGeckoInView_CreateWindow2");
			e.WebBrowser = this;
			// Defaults to the current browser; only the window-flag check below can switch the
			// popup to a new tab.
			this.openInCurrentBrowser = true;
			// These URIs are marked so that Browser_CreateWindow does not bind them to this view
			// when it also opens no tab for them.
			if (e.Uri.Contains("ibhbredir/redir.jsf;jsessionid=") || e.Uri.Contains("scpbradtermo.pdf") || e.Uri.Contains("ibpjsolicitacaoservicos") || e.Uri.Contains("about:blank"))
			{
				this.keepWindowUnassigned = true;
			}
			// By operator precedence, "impressaoCertSeg.jsf" is ignored whether or not the popup
			// is trusted. The other two pages are ignored only when trusted. This branch clears
			// IsRedirectPending, so an earlier popup's redirect does not win in
			// Browser_CreateWindow.
			if (this.IsTrustedPopup(e) && (e.Uri.Contains("paginaHelpLocal.do") || e.Uri.Contains("confirmarDesbloqueioSenhaMaster")) || e.Uri.Contains("impressaoCertSeg.jsf"))
			{
				this.ignoreNewWindow = true;
				this.navigationState.IsRedirectPending = false;
			}
			else
			{
				// A trusted popup or a profile-summary page records its URI as a redirect, which
				// makes Browser_CreateWindow open a new tab and navigate it there. Any other popup
				// clears the pending redirect.
				if (e.Uri.Contains("resumoPerfil.jsf?") || this.IsTrustedPopup(e) || e.Uri.Contains("resumoPerfilGrupoEconomico.jsf"))
				{
					this.navigationState.IsRedirectPending = true;
					this.navigationState.RedirectUrl = e.Uri;
				}
				else
				{
					this.navigationState.IsRedirectPending = false;
				}
				// Only a plain window request, with none of the toolbar, menubar or dialog flags,
				// is routed by URL. A request with any of those flags keeps openInCurrentBrowser
				// true.
				if (!e.Flags.HasFlag(GeckoWindowFlags.ToolBar) && !e.Flags.HasFlag(GeckoWindowFlags.MenuBar) && !e.Flags.HasFlag(GeckoWindowFlags.OpenAsDialog))
				{
					// An app URL goes to a new tab and anything else stays in this browser; both
					// paths log the same text.
					if (new OBBValida().validaUrlOBB(e.Uri.ToString()))
					{
						netExpressLogInfo.log("Abrir em popup");
						this.openInCurrentBrowser = false;
					}
					else
					{
						netExpressLogInfo.log("Abrir em popup");
						this.openInCurrentBrowser = true;
					}
				}
				// Logoff always stays in the current browser, overriding the tab and redirect
				// decisions above.
				if (e.Uri.Contains("ibpjlogin/logoff.jsf?"))
				{
					this.openInCurrentBrowser = true;
					this.navigationState.IsRedirectPending = false;
				}
				// Case-insensitive match on "SALVARCOMO". Any other URI clears ignoreNewWindow, so
				// on this branch the flag never carries over from an earlier popup.
				if (e.Uri.ToUpper().Contains("SALVARCOMO"))
				{
					this.ignoreNewWindow = true;
				}
				else
				{
					this.ignoreNewWindow = false;
				}
				netExpressLogInfo.log("Fim NetExpressWebBrowserGeckoInView_CreateWindow2");
			}
		}

		/// <summary>
		/// Second popup step, acting on the state left by Browser_CreateWindow2, so it relies on
		/// that handler having run for the same request. Precedence is: pending redirect, then
		/// ignoreNewWindow, then a new tab when openInCurrentBrowser is false, then this view
		/// unless keepWindowUnassigned is set.
		/// </summary>
		private void Browser_CreateWindow(object sender, GeckoCreateWindowEventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "NetExpressWebBrowserGeckoInView_CreateWindow";
			netExpressLogInfo.log("Iniciando NetExpressWebBrowserGeckoInView_CreateWindow");
			// A pending redirect takes priority over ignoreNewWindow and openInCurrentBrowser. It
			// is not cleared here; the next CreateWindow2 sets or clears it.
			if (this.navigationState.IsRedirectPending)
			{
				NetExpressWebBrowserGecko netExpressWebBrowserGecko = this.browserHost.AddNewTabCreateWindow();
				e.WebBrowser = netExpressWebBrowserGecko;
				netExpressWebBrowserGecko.Navigate(this.navigationState.RedirectUrl);
			}
			else
			{
				if (this.ignoreNewWindow)
				{
					// This early return skips the lastWindowUrl update and the
					// keepWindowUnassigned reset at the end of the method.
					return;
				}
				if (!this.openInCurrentBrowser)
				{
					netExpressLogInfo.log("Abri em nova tab");
					NetExpressWebBrowserGecko netExpressWebBrowserGecko2 = this.browserHost.AddNewTabCreateWindow();
					e.WebBrowser = netExpressWebBrowserGecko2;
					// openInCurrentBrowser is false here, so this sets it to true. Later popups
					// stay in this browser unless Browser_CreateWindow2 chooses a tab again.
					this.openInCurrentBrowser = !this.openInCurrentBrowser;
				}
				else if (!this.keepWindowUnassigned)
				{
					e.WebBrowser = this;
				}
			}
			// On the keepWindowUnassigned path e.WebBrowser is left as it arrived, so it may be
			// null here.
			if (e.WebBrowser != null)
			{
				GeckoBrowserView.lastWindowUrl = e.WebBrowser.Url.ToString();
			}
			this.keepWindowUnassigned = false;
			netExpressLogInfo.log("Fim NetExpressWebBrowserGeckoInView_CreateWindow");
		}
        
		/// <summary>
		/// Shows the tab's loading canvas and updates the navigation buttons from the sender's
		/// history. Because the canvas is now visible, UpdateCertificateButton hides the
		/// certificate button until DocumentCompleted hides the canvas again.
		/// </summary>
		private void Browser_Navigated(object sender, GeckoNavigatedEventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "neBrowserGecko_Navigated";
			netExpressLogInfo.log("Iniciando neBrowserGecko_Navigated");
			netExpressLogInfo.log("NBGND1");
			Canvas canvas = this.tabItem.DataContext as Canvas;
			netExpressLogInfo.log("NBGND2");
			canvas.Visibility = Visibility.Visible;
			netExpressLogInfo.log("NBGND3");
			// The sender is cast directly to GeckoBrowserView, so the cast throws if the event
			// comes from a browser of another type.
			this.UpdateNavigationButtons((GeckoBrowserView)sender);
			netExpressLogInfo.log("NBGND4");
			this.UpdateCertificateButton(canvas);
			netExpressLogInfo.log("Fim neBrowserGecko_Navigated");
		}

		/// <summary>
		/// Updates this view's buttons from the history of the browser passed in. Both buttons are
		/// enabled first and then disabled where CanGoBack or CanGoForward is false, so each ends
		/// up matching its flag.
		/// </summary>
		public void UpdateNavigationButtons(GeckoBrowserView browserView)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "CanEnableButtons";
			netExpressLogInfo.log("Iniciando CanEnableButtons");
			netExpressLogInfo.log("AEB1");
            netExpressLogInfo.log("AEB2");
            this.backButton.IsEnabled = true;
			netExpressLogInfo.log("AEB3");
			this.forwardButton.IsEnabled = true;
			netExpressLogInfo.log("AEB4");
			if (!browserView.CanGoBack)
			{
				netExpressLogInfo.log("AEB5");
				this.backButton.IsEnabled = false;
			}
			netExpressLogInfo.log("AEB6");
			if (!browserView.CanGoForward)
			{
				netExpressLogInfo.log("AEB7");
				this.forwardButton.IsEnabled = false;
			}
			netExpressLogInfo.log("Fim CanEnableButtons");
		}

		/// <summary>
		/// Turns off Gecko's default context menu for every view.
		/// </summary>
		private void ApplyCommonSettings()
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "AjustesComuns";
			netExpressLogInfo.log("Iniciando AjustesComuns");
			netExpressLogInfo.log("AC1");
			base.NoDefaultContextMenu = true;
			netExpressLogInfo.log("Fim AjustesComuns");
		}

		/// <summary>
		/// Event-side check for each navigation. A refused URL cancels the navigation and leaves
		/// the buttons as they were; an allowed one refreshes them from the sender's history.
		/// </summary>
		private void Browser_Navigating(object sender, GeckoNavigatingEventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "neBrowserGecko_Navigating";
			netExpressLogInfo.log("Iniciando neBrowserGecko_Navigating");
			if (!this.RunNavigating(e.Uri))
			{
				e.Cancel = true;
			}
			else
			{
				this.UpdateNavigationButtons((GeckoBrowserView)sender);
				netExpressLogInfo.log("Fim neBrowserGecko_Navigating");
			}
		}

		/// <summary>
		/// Shared gate for OnNavigating and Browser_Navigating. It marks the page as not loaded on
		/// the host before anything else, so that state is set even when the URL is refused.
		/// Returns false to cancel and true to let the navigation go on.
		/// </summary>
		private bool RunNavigating(System.Uri uri)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "runNavigating";
			netExpressLogInfo.log("Iniciando runNavigating");
			netExpressLogInfo.log("ONG1");
			BrowserHost host = BrowserHost.GetInstance();
			netExpressLogInfo.log("ONG2");
			host.SetPageLoaded(false);
			netExpressLogInfo.log("ONG3");
			// Code 1 is the blocked-URL case and code 2 the unsupported-protocol case; any other
			// value lets the URL through.
			int resultadoValidacao = new DomainXmlProcessor().ValidateUrl(uri.ToString());
			if (resultadoValidacao == 1)
			{
				netExpressLogInfo.log("ONG4");
				// The message and the BlockedUrlReporter report happen only when no
				// NetExpressMessageBox is open, so a burst of blocked navigations shows one
				// message; every one of them is still refused.
				if (!NetExpressMessageBox.IsOpen)
				{
					NetExpressMessageBox.Show(Messages.BlockedUrlMessage + uri.AbsoluteUri + "\n" + Messages.BlockedUrlDetail, Messages.Title);
					netExpressLogInfo.log("ONG5");
					new BlockedUrlReporter().Report(uri.ToString());
				}
				return false;
			}
			if (resultadoValidacao == 2)
			{
				netExpressLogInfo.log("ONG5.1");
				// This case uses the plain WPF MessageBox, which is shown every time, and it also
				// stops the browser before refusing the URL.
				System.Windows.MessageBox.Show(string.Format(Messages.UnsupportedProtocolMessage, uri.AbsoluteUri), Messages.Title);
				base.Stop();
				return false;
			}
			netExpressLogInfo.log("ONG6");
			JvAnalize jvAnalize = new JvAnalize();
			netExpressLogInfo.log("ONG7");
			// Embedded Java is switched on only for a page that checkJavaURL accepts while
			// JavaInfo.podeLigarJavaEmbarcado is true. Every other allowed navigation switches it
			// off.
			if (jvAnalize.checkJavaURL(uri.AbsoluteUri))
			{
				netExpressLogInfo.log("Pagina Jva.");
				if (JavaInfo.podeLigarJavaEmbarcado)
				{
					netExpressLogInfo.log("Pagina Jva ativando Jva.");
					UsoJava.openCustomJava();
				}
				else
				{
					netExpressLogInfo.log("Pagina Jva desativando Jva.");
					UsoJava.disableCustomJava();
				}
			}
			else
			{
				netExpressLogInfo.log("Disable2 Jva.");
				UsoJava.disableCustomJava();
			}
			netExpressLogInfo.log("Fim runNavigatingJava.");
			return true;
		}

		/// <summary>
		/// Runs RunNavigating before the base class. A refused URL is cancelled without
		/// base.OnNavigating being called, while an allowed one first goes through CheckClosingUrl,
		/// which can close the selected tab.
		/// </summary>
		protected override void OnNavigating(GeckoNavigatingEventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "OnNavigating";
			netExpressLogInfo.log("Iniciando OnNavigating");
			if (!this.RunNavigating(e.Uri))
			{
				netExpressLogInfo.log("Cancelando a navegação da URL: " + e.Uri);
				netExpressLogInfo.log("Fim OnNavigating");
				e.Cancel = true;
			}
			else
			{
				this.CheckClosingUrl(e.Uri);
				netExpressLogInfo.log("Fim OnNavigating");
				base.OnNavigating(e);
			}
		}

		/// <summary>
		/// Closes the host's selected tab when an app URL matches one of the four result or unlock
		/// patterns. The tab removed is whichever one BrowserHost reports as selected, not
		/// necessarily this view's tabItem.
		/// </summary>
		private void CheckClosingUrl(System.Uri uri)
		{
			if (new OBBValida().validaUrlOBB(uri.ToString()) && (this.IsTransferRemessaResult(uri) || this.IsTransferRetornoResult(uri) || this.IsUnlockMasterUrl(uri) || this.IsRemessaResult(uri)))
			{
				this.CloseCurrentTab();
			}
		}

		/// <summary>
		/// Compares the URL, split on '/', segment by segment with a model transfer-remittance
		/// result URL, skipping index 2, which holds the host. The model has 7 segments, so the URL
		/// needs exactly 7, and the last segment must equal "resultadoRemessa.do?acao=recuperar"
		/// exactly, so any extra query parameter fails. Example: "https:", an empty segment, any
		/// host, "neap", "integrador", "transferencia" and that page segment returns true.
		/// </summary>
		private bool IsTransferRemessaResult(System.Uri uri)
		{
            bool result;
            if (uri.ToString().Contains("resultadoRemessa.do?acao=recuperar"))
			{
				string input = uri.ToString();
				string[] partesUrl;
				partesUrl = input.Split('/');
				if (partesUrl == null)
				{
					result = false;
				}
				else
				{
					// A URL without '/' gives one part. It is then split on '\' instead, and still
					// fails if that also gives only one part.
					if (partesUrl.Length <= 1)
					{
						partesUrl = input.Split('\\');
						if (partesUrl == null)
						{
							result = false;
							return result;
						}
						if (partesUrl.Length <= 1)
						{
							result = false;
							return result;
						}
					}
					string[] partesModelo = "https://172.16.69.59/neap/integrador/transferencia/resultadoRemessa.do?acao=recuperar".Split(new char[]
					{
						'/'
					});
					if (partesUrl.Length != partesModelo.Length)
					{
						result = false;
						return result;
					}
					for (int i = 0; i < partesModelo.Length; i++)
					{
						if (i != 2)
						{
							if (partesUrl[i] != partesModelo[i])
							{
								result = false;
								return result;
							}
						}
					}
					result = true;
					return result;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Same segment comparison as IsTransferRemessaResult, against the transfer return result
		/// page. "resultadoRetorno.do?acao=recuperar" must be the whole last segment, and index 0
		/// must equal the model's "https:".
		/// </summary>
		private bool IsTransferRetornoResult(System.Uri uri)
		{
			bool result;
			if (uri.ToString().Contains("resultadoRetorno.do?acao=recuperar"))
			{
				string input = uri.ToString();
				string[] partesUrl;
				partesUrl = input.Split(new char[]
				{
				'/'
				});
				if (partesUrl == null)
				{
					result = false;
				}
				else
				{
					if (partesUrl.Length <= 1)
					{
						partesUrl = input.Split(new char[]
						{
						'\\'
						});
						if (partesUrl == null)
						{
							result = false;
							return result;
						}
						if (partesUrl.Length <= 1)
						{
							result = false;
							return result;
						}
					}
					string[] partesModelo = "https://172.16.69.59/neap/integrador/transferencia/resultadoRetorno.do?acao=recuperar".Split(new char[]
					{
						'/'
					});
					if (partesUrl.Length != partesModelo.Length)
					{
						result = false;
						return result;
					}
					for (int i = 0; i < partesModelo.Length; i++)
					{
						if (i != 2)
						{
							if (partesUrl[i] != partesModelo[i])
							{
								result = false;
								return result;
							}
						}
					}
					result = true;
					return result;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Cuts an unlock URL down to the text before the signature value, i.e. parts 0 and 1
		/// joined by one '=', for example
		/// "…/login.do?acao=verificarDesbloqueioMaster&amp;assinatura". The URL must split on '='
		/// into as many parts as the model, so it needs exactly four '=' signs; otherwise the
		/// method returns null.
		/// </summary>
		private string ExtractSignaturePrefix(string url)
		{
			string modelo = "https://172.16.69.59/neap/integrador/login.do?acao=verificarDesbloqueioMaster&assinatura=SIGNATURE_PLACEHOLDER&numeroCPF=00000000000&idLog=2017265202604";
			string[] partesUrl = url.Split(new char[]
			{
				'='
			});
			if (partesUrl == null)
			{
				return null;
			}
			if (partesUrl.Length <= 1)
			{
				return null;
			}
			string[] partesModelo = modelo.Split(new char[]
			{
				'='
			});
			if (partesModelo == null)
			{
				return null;
			}
			if (partesModelo.Length <= 1)
			{
				return null;
			}
			if (partesUrl.Length != partesModelo.Length)
			{
				return null;
			}
			StringBuilder stringBuilder = new StringBuilder();
			// Appends part 0, then '=', then part 1, and stops, so only the first two parts are
			// kept. A blank result returns null.
			for (int i = 0; i < partesUrl.Length; i++)
			{
				stringBuilder.Append(partesUrl[i]);
				if (i == 1)
				{
					break;
				}
				stringBuilder.Append("=");
			}
			if (stringBuilder.ToString().Trim().Length <= 0)
			{
				return null;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Accepts an unlock-master URL whose prefix from ExtractSignaturePrefix matches the model
		/// prefix segment by segment, with the host at index 2 ignored. The prefix must split on
		/// '/' into 6 parts ending in "login.do?acao=verificarDesbloqueioMaster&amp;assinatura", so
		/// the page must sit directly under neap/integrador.
		/// </summary>
		private bool IsUnlockMasterUrl(System.Uri uri)
		{
            bool result;
            if (uri.ToString().Contains("login.do?acao=verificarDesbloqueioMaster"))
			{
				string prefixo = uri.ToString();
				prefixo = this.ExtractSignaturePrefix(prefixo);
				if (prefixo == null)
				{
					result = false;
				}
				else
				{
					string[] partesUrl;
					partesUrl = prefixo.Split(new char[]
					{
					'/'
					});
					if (partesUrl == null)
					{
						result = false;
					}
					else
					{
						if (partesUrl.Length <= 0)
						{
							partesUrl = prefixo.Split(new char[]
							{
							'\\'
							});
							if (partesUrl == null)
							{
								result = false;
								return result;
							}
							if (partesUrl.Length <= 0)
							{
								result = false;
								return result;
							}
						}
						string[] partesModelo = "https://172.16.69.59/neap/integrador/login.do?acao=verificarDesbloqueioMaster&assinatura".Split(new char[]
						{
						'/'
						});
						if (partesUrl.Length != partesModelo.Length)
						{
							result = false;
							return result;
						}
						for (int i = 0; i < partesModelo.Length; i++)
						{
							if (i != 2)
							{
								if (partesUrl[i] != partesModelo[i])
								{
									result = false;
									return result;
								}
							}
						}
						result = true;
						return result;
					}
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Like IsTransferRemessaResult but for the remittance module: index 5 must be "remessa"
		/// instead of "transferencia". Both methods share the same Contains test, so a URL can pass
		/// at most one of them.
		/// </summary>
		private bool IsRemessaResult(System.Uri uri)
		{
            bool result;
            if (uri.ToString().Contains("resultadoRemessa.do?acao=recuperar"))
			{
				string input = uri.ToString();
				string[] partesUrl;
				partesUrl = input.Split(new char[]
				{
				'/'
				});
				if (partesUrl == null)
				{
					result = false;
				}
				else
				{
					if (partesUrl.Length <= 1)
					{
						partesUrl = input.Split(new char[]
						{
						'\\'
						});
						if (partesUrl == null)
						{
							result = false;
							return result;
						}
						if (partesUrl.Length <= 1)
						{
							result = false;
							return result;
						}
					}
					string[] partesModelo = "https://172.16.69.59/neap/integrador/remessa/resultadoRemessa.do?acao=recuperar".Split(new char[]
					{
						'/'
					});
					if (partesUrl.Length != partesModelo.Length)
					{
						result = false;
						return result;
					}
					for (int i = 0; i < partesModelo.Length; i++)
					{
						if (i != 2)
						{
							if (partesUrl[i] != partesModelo[i])
							{
								result = false;
								return result;
							}
						}
					}
					result = true;
					return result;
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Removes whatever tab BrowserHost reports as selected, using the singleton host rather
		/// than the browserHost field.
		/// </summary>
		private void CloseCurrentTab()
		{
			BrowserHost host = BrowserHost.GetInstance();
			TabItem tabItem = host.GetSelectedTab();
			host.RemoveTab(tabItem);
		}

		private void ValidateHttps(System.Uri uri)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "validaHttps";
			netExpressLogInfo.log("Iniciando validaHttps");
			if (!uri.ToString().ToLower().StartsWith("https://"))
			{
				this.certificateIsValid = false;
				netExpressLogInfo.log("VHTTPS: " + uri.ToString());
			}
			else
			{
				this.certificateIsValid = true;
				netExpressLogInfo.log("VHTTPS1: " + uri.ToString());
			}
			netExpressLogInfo.log("Fim validaHttps");
		}

		/// <summary>
		/// Handles a finished page: hides the loading canvas, marks the sender and the host as
		/// loaded, then shows the certificate button and sets its state. Embedded Java is switched
		/// off after every completed document, even one that RunNavigating enabled it for.
		/// </summary>
		private void Browser_DocumentCompleted(object sender, GeckoDocumentCompletedEventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "NetExpressBrowserGecko_DocumentCompleted";
			netExpressLogInfo.log("Iniciando NetExpressBrowserGecko_DocumentCompleted");
			netExpressLogInfo.log("NBG1");
			NetExpressWebBrowserGecko netExpressWebBrowserGecko = sender as NetExpressWebBrowserGecko;
			netExpressLogInfo.log("NBG2");
			Canvas canvas = this.tabItem.DataContext as Canvas;
			netExpressLogInfo.log("NBG3");
			canvas.Visibility = Visibility.Hidden;
			netExpressLogInfo.log("NBG4");
			netExpressWebBrowserGecko.isPageComplete = true;
			netExpressLogInfo.log("NBG5");
			BrowserHost host = BrowserHost.GetInstance();
			netExpressLogInfo.log("NBG6");
			host.SetPageLoaded(true);
			netExpressLogInfo.log("NBG7");
			// UpdateCertificateButton goes through IsCertificateValid, which checks base.Url.
			// ValidateHttps(e.Uri) then overwrites certificateIsValid with the result for the
			// completed document's URI.
			this.UpdateCertificateButton(canvas);
			netExpressLogInfo.log("NBG8");
			this.ValidateHttps(e.Uri);
			UsoJava.disableCustomJava();
			netExpressLogInfo.log("Fim NetExpressBrowserGecko_DocumentCompleted");
		}

		/// <summary>
		/// Copies the document title into the tab header, then checks the sender's current Url
		/// again with DomainXmlProcessor. Code 1 shows the blocked message (only when no
		/// NetExpressMessageBox is open) and sends the browser to BrowserState.HomeUrl; code 2
		/// shows the protocol message and stops loading.
		/// </summary>
		private void Browser_DocumentTitleChanged(object sender, EventArgs e)
		{
			NetExpressCommonUtils.Log.NetExpressLogInfo netExpressLogInfo = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressCommonUtils.Log.NetExpressLogger.getInstance().Logger, "NetExpressWebBrowserGeckoInView");
			netExpressLogInfo.Funcao = "NetExpressBrowserGecko_DocumentTitleChanged";
			netExpressLogInfo.log("Iniciando NetExpressBrowserGecko_DocumentTitleChanged");
			netExpressLogInfo.log("NBGDTC1");
			NetExpressWebBrowserGecko netExpressWebBrowserGecko = sender as NetExpressWebBrowserGecko;
			netExpressLogInfo.log("NBGDTC2");
			this.tabItem.Header = netExpressWebBrowserGecko.DocumentTitle;
			int resultadoValidacao = new DomainXmlProcessor().ValidateUrl(netExpressWebBrowserGecko.Url.ToString());
			if (resultadoValidacao == 1)
			{
				netExpressLogInfo.log("ONG4.1: prot nao permitido!");
				if (!NetExpressMessageBox.IsOpen)
				{
					NetExpressMessageBox.Show(Messages.BlockedUrlMessage + netExpressWebBrowserGecko.Url.AbsoluteUri + "\n" + Messages.BlockedUrlDetail, Messages.Title);
					netExpressLogInfo.log("ONG4.2: prot nao permitido!");
					new BlockedUrlReporter().Report(netExpressWebBrowserGecko.Url.ToString());
				}
				netExpressLogInfo.log("ONG4.3: prot nao permitido!");
				netExpressWebBrowserGecko.Navigate(BrowserState.HomeUrl);
				netExpressLogInfo.log("ONG4.4: prot nao permitido!");
			}
			else if (resultadoValidacao == 2)
			{
				netExpressLogInfo.log("ONG5.1: prot nao permitido!");
				System.Windows.MessageBox.Show(string.Format(Messages.UnsupportedProtocolMessage, netExpressWebBrowserGecko.Url.ToString()), Messages.Title);
				netExpressWebBrowserGecko.Stop();
			}
			netExpressLogInfo.log("NBGDTC3: " + this.tabItem.Header);
		}

		/// <summary>
		/// Hides the certificate button while the loading canvas is visible. Once the canvas is
		/// Hidden or Collapsed, the button is shown and enabled only when the current Url is https.
		/// </summary>
		private void UpdateCertificateButton(Canvas loadingCanvas)
		{
			if (this.certificateButton != null)
			{
				if (loadingCanvas.Visibility == Visibility.Hidden || loadingCanvas.Visibility == Visibility.Collapsed)
				{
					this.certificateButton.Visibility = Visibility.Visible;
					if (this.IsCertificateValid())
					{
						this.certificateButton.IsEnabled = true;
						return;
					}
					this.certificateButton.IsEnabled = false;
					return;
				}
				else
				{
					this.certificateButton.Visibility = Visibility.Hidden;
				}
			}
		}

		/// <summary>
		/// Raises NovaAbaRequerida with this view as sender when a handler is attached.
		/// </summary>
		protected virtual void OnNovaAbaRequerida(EventArgs e)
		{
			if (this.NovaAbaRequerida != null)
			{
				this.NovaAbaRequerida(this, e);
			}
		}

		/// <summary>
		/// Popup redirect recorded by Browser_CreateWindow2. When IsRedirectPending is true,
		/// Browser_CreateWindow opens a new tab and navigates it to RedirectUrl.
		/// </summary>
		private struct NavigationState
		{
			public bool IsRedirectPending;

			public string RedirectUrl;

		}
	}
}
