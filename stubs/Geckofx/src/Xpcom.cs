// Stand-in for the GeckoFx engine's XPCOM layer, preferences, certificate overrides and download
// dialog: it keeps what is set and hands out plain objects for the interfaces the callers use.
using System;
using System.Collections.Generic;
using System.IO;

namespace Gecko
{
    public static class Xpcom
    {
        public static string BinDirectory { get; private set; }
        public static string ProfileDirectory { get; set; }

        /// <summary>
        /// Records the engine's folder; the profile defaults to a folder under the temp path.
        /// </summary>
        public static void Initialize(string binDirectory)
        {
            BinDirectory = binDirectory;
            if (ProfileDirectory == null)
                ProfileDirectory = Path.Combine(Path.GetTempPath(), "Geckofx", "Profile");
            Directory.CreateDirectory(ProfileDirectory);
        }

        public static T CreateInstance<T>(string contractID)
        {
            if (typeof(T) == typeof(nsILocalFile))
                return (T)(object)new ArquivoLocal();
            throw new NotSupportedException(contractID);
        }

        public static T GetService<T>(string contractID)
        {
            if (typeof(T) == typeof(nsICookieManager))
                return (T)(object)new GerenciadorCookies();
            throw new NotSupportedException(contractID);
        }

        public static T QueryInterface<T>(object obj)
        {
            return (T)obj;
        }

        private class ArquivoLocal : nsILocalFile
        {
            public string Caminho { get; private set; }

            public void InitWithPath(nsAString caminho)
            {
                Caminho = caminho.ToString();
            }
        }

        /// <summary>
        /// The stand-in stores no cookies, so there is nothing to remove.
        /// </summary>
        private class GerenciadorCookies : nsICookieManager
        {
            public void RemoveAll()
            {
            }
        }
    }

    public interface nsILocalFile
    {
        void InitWithPath(nsAString caminho);
    }

    public interface nsICookieManager
    {
        void RemoveAll();
    }

    public class nsAString : IDisposable
    {
        private readonly string _texto;

        public nsAString(string texto)
        {
            _texto = texto;
        }

        public override string ToString()
        {
            return _texto;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// User and Default keep the values set, by preference name.
    /// </summary>
    public class GeckoPreferences
    {
        private readonly Dictionary<string, object> _valores = new Dictionary<string, object>();

        public static GeckoPreferences User { get; } = new GeckoPreferences();
        public static GeckoPreferences Default { get; } = new GeckoPreferences();

        public object this[string nome]
        {
            get
            {
                object valor;
                return _valores.TryGetValue(nome, out valor) ? valor : null;
            }
            set { _valores[nome] = value; }
        }
    }

    public static class CertOverrideService
    {
        private static readonly HashSet<string> aceitos = new HashSet<string>();

        /// <summary>
        /// Accepts the certificate last refused for that address's host and port.
        /// </summary>
        public static void RememberRecentBadCert(Uri uri)
        {
            lock (aceitos)
                aceitos.Add(uri.Host + ":" + uri.Port);
        }
    }

    /// <summary>
    /// Raised when a page starts a download; the stand-in fetches nothing, so it is never raised.
    /// </summary>
    public static class LauncherDialog
    {
        public static event EventHandler<LauncherDialogEvent> Download;
    }

    public class LauncherDialogEvent : EventArgs
    {
        public string Filename { get; set; }
        public nsIHelperAppLauncher HelperAppLauncher { get; set; }

        public void Cancel()
        {
        }
    }

    public interface nsIHelperAppLauncher
    {
        void SaveToDisk(nsILocalFile arquivo, bool mostrarDialogo);
    }
}
