/*
 * Produces a page's favicon as an Image. GetFavIcon reads the link tags of the document loaded in
 * a GeckoWebBrowser, GetFavIconUrl turns them into one absolute URL, and ImageFavicon fetches the
 * image. GetFavIconByDomain skips the page and asks Google's favicon service for the domain
 * instead.
 */
using Gecko;
using Gecko.Collections;
using Gecko.DOM;
using NetExpressCommonUtils.Image;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace NetExpressCore.Favicon
{
    public class NetExpressFavicon
    {
        public NetExpressFavicon()
        {
        }

        public Image GetFavIconByDomain(String favIconUrl)
        {
            String urlFavicon = @"http://www.google.com/s2/favicons?domain=" + favIconUrl;
            return new ImageFavicon().GetFavIcon(urlFavicon);
        }

        public Image GetFavIcon ( GeckoWebBrowser myBrowser ) 
        {
	        // about: pages, and pages without a document or head, get no lookup and return null.
	        if ( myBrowser.Document != null && myBrowser.Document.Head != null && !myBrowser.Url.Scheme.StartsWith ( "about" ) ) 
            {
                {
			        var head = myBrowser.Document.Head.GetElementsByTagName ( "link" );
			        string defaultFaviconUrl = myBrowser.Url.Scheme + @"://" + myBrowser.Url.Host + @"/";
			        String faviconUrlFromPage = GetFavIconUrl ( head, defaultFaviconUrl );

			        // Any exception while loading the image is swallowed, and the method falls
			        // through to return null.
			        try
			        {
                        return new ImageFavicon().GetFavIcon ( faviconUrlFromPage );
			        }
			        catch ( Exception ) {
			        }
                }
	        }
	        return null;
        }       

        /// <summary>
        /// Extract href value from the last link whose rel attribute is "icon" or "shortcut icon"
        /// </summary>
        /// <param name="_collection">Collection of link tags</param>
        /// <param name="base_container_address">Host's domain name(http://___.com)</param>
        /// <returns>Absolute URL of a favicon if any, the host's default favicon URL otherwise</returns>  
        private String GetFavIconUrl ( IDomHtmlCollection<GeckoElement> _collection, string base_container_address ) 
        {
            string _url = string.Empty;
            bool _found = false;
	        // Every matching link overwrites _url, so the last icon link in the document wins.
	        foreach ( var link in _collection ) 
            {
		        if ( link.GetAttribute ( "rel" ) != "icon" && link.GetAttribute ( "rel" ) != "shortcut icon" ) {
			        continue;
		        }
		        if ( link.GetAttribute ( "href" ).StartsWith ( "http" ) || link.GetAttribute ( "href" ).StartsWith ( "//" ) ) {
			        _url = link.GetAttribute ( "href" );
			        if ( _url.StartsWith ( "//" ) ) {
				        _url = "http:" + _url;
			        }
		        }
		        else {
			        _url = base_container_address + link.GetAttribute ( "href" );
		        }
		        _found = true;
	        }

	        if ( !_found ) {
		        _url = base_container_address + @"favicon.ico";
	        }

	        return _url;
        }
    }
}
