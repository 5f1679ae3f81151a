using System.Collections.Concurrent;

namespace NetExpressUpdaterUtil.Log
{
    /// <summary>
    /// The process's queue of log lines, filled by queue appenders and drained by a writer.
    /// </summary>
    public class NetExpressLogQueue
    {
        private static readonly NetExpressLogQueue instance = new NetExpressLogQueue();
        private readonly ConcurrentQueue<string> _fila = new ConcurrentQueue<string>();

        public static NetExpressLogQueue Instance
        {
            get { return instance; }
        }

        public bool IsEmpty
        {
            get { return _fila.IsEmpty; }
        }

        public void Add(string texto)
        {
            _fila.Enqueue(texto);
        }

        /// <summary>
        /// The oldest line, or null when the queue is empty.
        /// </summary>
        public string Get()
        {
            string texto;
            return _fila.TryDequeue(out texto) ? texto : null;
        }
    }
}
