using System.Drawing;

namespace App
{
    internal static class AppIcons
    {
        /// <summary>
        /// The window's icon, from the embedded Resources\NetExpDocument.ico (a blank placeholder).
        /// </summary>
        public static Icon NetExpDocument
        {
            get { return new Icon(typeof(AppIcons).Assembly.GetManifestResourceStream("NetExpDocument.ico")); }
        }
    }
}
