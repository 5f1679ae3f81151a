using System.Configuration;

namespace NetExpressGecko5.UpdateNetExpress
{
    /// <summary>
    /// The addresses of the start-up downloads, from App.config; each file is saved under the name
    /// after the address's last '='.
    /// </summary>
    static class UrlDownloadDependence
    {
        public static readonly string DOMINIO_XML = ConfigurationManager.AppSettings["UrlDominioXml"];
        public static readonly string WLIST_JSON = ConfigurationManager.AppSettings["UrlWlistJson"];
        public static readonly string JVCHAVE_JSON = ConfigurationManager.AppSettings["UrlJvChaveJson"];
    }
}
