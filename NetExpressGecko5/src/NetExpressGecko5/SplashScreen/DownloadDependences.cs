namespace NetExpressGecko5.SplashScreen
{
    using System;
    using System.IO;
    using NetExpressCommonUtils.Constantes;
    using NetExpressCommonUtils.Log;
    using NetExpressCommonUtils.WebDownload;
    using NetExpressGecko5.UpdateNetExpress;
    using NetExpressCommonUtils;

    public class DownloadDependences
    {
        public DownloadDependences()
        {
        }

        /// <summary>
        /// Returns false when the domain file could not be downloaded to the temp folder.
        /// </summary>
        public Boolean downloadDominioDependence()
        {
            if (downloadAndWriteInTempPath(UrlDownloadDependence.DOMINIO_XML) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Result codes: 0 both files downloaded, 1 first download failed, 3 second failed; the
        /// second is not tried after the first fails.
        /// </summary>
        public int downloadJsonsJavaEmbarcado()
        {
            if (downloadWListJson() == false)
            {
                return 1;
            }

            if (downloadJvChaveJson() == false)
            {
                return 3;
            }

            return 0;
        }

        private Boolean downloadWListJson()
        {
            return downloadAndWriteInTempPath(UrlDownloadDependence.WLIST_JSON);
        }

        private Boolean downloadJvChaveJson()
        {
            return downloadAndWriteInTempPath(UrlDownloadDependence.JVCHAVE_JSON);
        }

        private Boolean downloadAndWriteInTempPath(String url)
        {
            NetExpressLogInfo log = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "DownloadDependences");
            log.Funcao = "download";
            log.log("Iniciando download");

            log.log("DWD1");
            // The target file name is whatever follows the last '='; a URL with no '=' yields the
            // whole URL as the name.
            String[] partes = url.Split('=');

            log.log("DWD2");
            // Files are written to the temp folder and an existing file of the same name is
            // overwritten only as far as the downloader does so.
            String toFile = Path.Combine(Utils.getTempPath(), partes[partes.Length - 1]);

            log.log("DWD3");
            if (BravetixFileDownloader.Instance.DownloadFile(url, toFile))
            {
                log.log("DWD4");
                return true;
            }

            log.log("DWD5");
            return false;
        }
    }
}
