using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace NetExpress.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 for the tests: it answers each path (with its query) that
    /// Arquivos holds, 404 otherwise, and keeps the paths asked for.
    /// </summary>
    public sealed class ServidorHttp : IDisposable
    {
        public readonly Dictionary<string, byte[]> Arquivos = new Dictionary<string, byte[]>();
        public readonly List<string> Pedidos = new List<string>();
        private readonly HttpListener _listener = new HttpListener();

        public ServidorHttp(int porta)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            _listener.Start();
            new Thread(Atender) { IsBackground = true }.Start();
        }

        private void Atender()
        {
            while (_listener.IsListening)
            {
                try
                {
                    var contexto = _listener.GetContext();
                    byte[] conteudo;
                    lock (Arquivos)
                    {
                        Pedidos.Add(contexto.Request.Url.PathAndQuery);
                        Arquivos.TryGetValue(contexto.Request.Url.PathAndQuery, out conteudo);
                    }
                    if (conteudo == null)
                        contexto.Response.StatusCode = 404;
                    else
                        contexto.Response.OutputStream.Write(conteudo, 0, conteudo.Length);
                    contexto.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
