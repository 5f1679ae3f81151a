using System.Threading;

namespace NetExpressUpdaterUtil.Utils
{
    /// <summary>
    /// A worker thread that calls Processar, then waits _timeWait milliseconds, until Stop.
    /// </summary>
    public abstract class ThreadProcesso
    {
        protected int _timeWait = 1000;
        private volatile bool _executando;
        private readonly ManualResetEvent _parar = new ManualResetEvent(false);

        protected abstract void Processar();

        /// <summary>
        /// True once Stop was called, so a pass in progress leaves what remains for later.
        /// </summary>
        public bool IsPaused
        {
            get { return !_executando; }
        }

        public void Play()
        {
            lock (this)
            {
                if (_executando)
                    return;
                _executando = true;
                _parar.Reset();
                new Thread(Executar) { IsBackground = true }.Start();
            }
        }

        public void Stop()
        {
            _executando = false;
            _parar.Set();
        }

        private void Executar()
        {
            while (_executando)
            {
                Processar();
                _parar.WaitOne(_timeWait);
            }
        }
    }
}
