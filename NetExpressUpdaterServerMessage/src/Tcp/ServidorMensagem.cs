using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NetExpressUpdaterServerMessage.Tcp
{
    /// <summary>
    /// A TCP server on 127.0.0.1 whose Escutar loop runs on a thread of its own.
    /// </summary>
    public abstract class ServidorMensagem
    {
        protected TcpListener _listener;
        protected Thread _threadEscuta;
        private readonly int _porta;
        private readonly ManualResetEvent _iniciado = new ManualResetEvent(false);

        protected ServidorMensagem(int porta)
        {
            _porta = porta;
        }

        public int PortaServidor
        {
            get { return _porta; }
        }

        /// <summary>
        /// Starts listening, unless the server already listens; returns once Escutar has started the
        /// listener (OnIniciado), or after 10 s.
        /// </summary>
        public void Iniciar()
        {
            lock (this)
            {
                if (_threadEscuta != null && _threadEscuta.IsAlive)
                    return;
                _iniciado.Reset();
                _listener = new TcpListener(IPAddress.Loopback, _porta);
                _threadEscuta = new Thread(Escutar) { IsBackground = true };
                _threadEscuta.Start();
                _iniciado.WaitOne(10000);
            }
        }

        public virtual void Parar()
        {
            lock (this)
            {
                if (_listener != null)
                    _listener.Stop();
                if (_threadEscuta != null)
                    _threadEscuta.Join();
            }
        }

        protected abstract void Escutar();

        protected virtual void OnIniciado(EventArgs e)
        {
            _iniciado.Set();
        }

        protected virtual void OnParado(EventArgs e)
        {
            _iniciado.Reset();
        }
    }
}
