// Stand-in for the GeckoFx engine's browser control: it renders nothing and fetches nothing. A
// navigation only raises the events in the engine's order and keeps the history.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Gecko.Events;

namespace Gecko
{
    public class GeckoWebBrowser : Control
    {
        private readonly List<Uri> _historico = new List<Uri>();
        private int _posicao = -1;

        public GeckoWebBrowser()
        {
            Url = new Uri("about:blank");
            DocumentTitle = string.Empty;
            Document = new GeckoDocument();
        }

        public event EventHandler<GeckoNavigatingEventArgs> Navigating;
        public event EventHandler<GeckoNavigatedEventArgs> Navigated;
        public event EventHandler<GeckoDocumentCompletedEventArgs> DocumentCompleted;
        public event EventHandler DocumentTitleChanged;
        public event EventHandler<GeckoNSSErrorEventArgs> NSSError;
        public event EventHandler<GeckoCreateWindowEventArgs> CreateWindow;
        public event EventHandler<GeckoCreateWindow2EventArgs> CreateWindow2;
        public event EventHandler<DomMouseEventArgs> DomClick;
        public event EventHandler WindowClosed;

        public Uri Url { get; private set; }
        public string DocumentTitle { get; private set; }
        public GeckoDocument Document { get; private set; }
        public bool NoDefaultContextMenu { get; set; }

        public bool CanGoBack
        {
            get { return _posicao > 0; }
        }

        public bool CanGoForward
        {
            get { return _posicao < _historico.Count - 1; }
        }

        /// <summary>
        /// Raises Navigating; unless a handler cancels, the address becomes Url and enters the
        /// history, then Navigated, DocumentTitleChanged (the title is the address) and
        /// DocumentCompleted follow. An address without a scheme is read as http.
        /// </summary>
        public bool Navigate(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                uri = new Uri("http://" + url);
            if (!Abrir(uri))
                return false;
            _historico.RemoveRange(_posicao + 1, _historico.Count - _posicao - 1);
            _historico.Add(uri);
            _posicao++;
            return true;
        }

        public bool GoBack()
        {
            return CanGoBack && Ir(_posicao - 1);
        }

        public bool GoForward()
        {
            return CanGoForward && Ir(_posicao + 1);
        }

        public void Reload()
        {
            Abrir(Url);
        }

        public void Stop()
        {
        }

        private bool Ir(int posicao)
        {
            if (!Abrir(_historico[posicao]))
                return false;
            _posicao = posicao;
            return true;
        }

        private bool Abrir(Uri uri)
        {
            var navegando = new GeckoNavigatingEventArgs(uri);
            OnNavigating(navegando);
            if (navegando.Cancel)
                return false;
            Url = uri;
            DocumentTitle = uri.ToString();
            Navigated?.Invoke(this, new GeckoNavigatedEventArgs(uri));
            DocumentTitleChanged?.Invoke(this, EventArgs.Empty);
            DocumentCompleted?.Invoke(this, new GeckoDocumentCompletedEventArgs(uri));
            return true;
        }

        protected virtual void OnNavigating(GeckoNavigatingEventArgs e)
        {
            Navigating?.Invoke(this, e);
        }
    }

    [Flags]
    public enum GeckoWindowFlags
    {
        Default = 0x1,
        WindowBorders = 0x2,
        WindowClose = 0x4,
        WindowResize = 0x8,
        MenuBar = 0x10,
        ToolBar = 0x20,
        LocationBar = 0x40,
        StatusBar = 0x80,
        OpenAsDialog = 0x10000000,
    }

    public class GeckoNavigatedEventArgs : EventArgs
    {
        public GeckoNavigatedEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    public class GeckoCreateWindowEventArgs : EventArgs
    {
        public GeckoCreateWindowEventArgs(GeckoWindowFlags flags)
        {
            Flags = flags;
        }

        public GeckoWindowFlags Flags { get; private set; }
        public GeckoWebBrowser WebBrowser { get; set; }
    }

    public class GeckoCreateWindow2EventArgs : GeckoCreateWindowEventArgs
    {
        public GeckoCreateWindow2EventArgs(GeckoWindowFlags flags, string uri)
            : base(flags)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }
    }

    public class DomMouseEventArgs : EventArgs
    {
        public DomEventTarget Target { get; set; }
    }

    public class DomEventTarget
    {
        private readonly GeckoElement _elemento;

        public DomEventTarget(GeckoElement elemento)
        {
            _elemento = elemento;
        }

        public GeckoElement CastToGeckoElement()
        {
            return _elemento;
        }
    }
}

namespace Gecko.Events
{
    public class GeckoNavigatingEventArgs : EventArgs
    {
        public GeckoNavigatingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
        public bool Cancel { get; set; }
    }

    public class GeckoDocumentCompletedEventArgs : EventArgs
    {
        public GeckoDocumentCompletedEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }

    public class GeckoNSSErrorEventArgs : EventArgs
    {
        public GeckoNSSErrorEventArgs(Uri uri, string message)
        {
            Uri = uri;
            Message = message;
        }

        public Uri Uri { get; private set; }
        public string Message { get; private set; }
        public bool Handled { get; set; }
    }
}
