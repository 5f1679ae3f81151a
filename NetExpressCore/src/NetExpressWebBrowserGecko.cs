/*
 * A GeckoWebBrowser that handles its own NSS certificate errors. For URIs starting with svn it
 * remembers the bad certificate and loads the address again, and every such error clears the
 * certificateIsValid flag.
 */
using System;
using System.Windows.Forms;
using NetExpressCommonUtils;
using NetExpressCore;
using Gecko;
using Gecko.Events;
using NetExpressCommonUtils.Constantes;
using LorneDex;
using System.Drawing.Imaging;
using NetExpressCommonUtils.Image;
using NetExpressCommonUtils.Log;
using NetExpressCore.Favicon;
using System.Linq;

namespace NetExpressCore
{
    public class NetExpressWebBrowserGecko : GeckoWebBrowser, IDisposable
    {
        public bool isPageComplete = false;

        protected bool certificateIsValid = true;

        public NetExpressWebBrowserGecko()
        {
            this.NSSError += onNssError;

        }


        /// <summary>
        /// For svn URIs the certificate is recorded with CertOverrideService, the same address is
        /// navigated again and the event is marked handled; certificateIsValid is cleared in every
        /// case, the svn one included.
        /// </summary>
        private void onNssError(Object sender, GeckoNSSErrorEventArgs e)
        {
            NetExpressWebBrowserGecko gwb = (NetExpressWebBrowserGecko)sender;

            if (e.Uri.AbsoluteUri.StartsWith("svn"))
            {
                CertOverrideService.RememberRecentBadCert(e.Uri);

                gwb.Navigate(e.Uri.AbsoluteUri);
                e.Handled = true;
            }

            // A certificate error on a page is never accepted: the certificate is invalid.
            this.certificateIsValid = false;
        }
    }
}
