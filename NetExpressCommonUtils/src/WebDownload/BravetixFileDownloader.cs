using System;
using System.IO;
using System.Net;

namespace NetExpressCommonUtils.WebDownload
{
    public class BravetixFileDownloader
    {
        private static readonly BravetixFileDownloader instance = new BravetixFileDownloader();

        public static BravetixFileDownloader Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True when the file at url was written to arquivo; false when the download fails.
        /// </summary>
        public bool DownloadFile(string url, string arquivo)
        {
            try
            {
                using (WebClient cliente = new WebClient())
                {
                    cliente.DownloadFile(url, arquivo);
                }
                return File.Exists(arquivo);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
