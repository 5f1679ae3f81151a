using System;

namespace NetExpressUpdaterServerMessage.Utils
{
    /// <summary>
    /// Scope in which the service checks an agent's certificate. The service runs under one
    /// identity here, so entering and leaving the scope change nothing.
    /// </summary>
    public class ImpersonateProcessObj : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
