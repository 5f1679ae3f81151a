using System.Drawing;
using System.IO;
using System.Net;

namespace NetExpressCommonUtils.Image
{
    public class ImageFavicon
    {
        /// <summary>
        /// The image at that address; a failed download or undecodable data throws.
        /// </summary>
        public Bitmap GetFavIcon(string url)
        {
            using (WebClient cliente = new WebClient())
            {
                return new Bitmap(new MemoryStream(cliente.DownloadData(url)));
            }
        }
    }
}
