using System;
using System.ServiceProcess;

namespace NetExpressCommonUtils
{
    public class ServicesUtils
    {
        /// <summary>
        /// 0 not found, 1 running, 2 stopped, 3 paused, 4 stopping, 5 starting (a pending continue
        /// or pause counts as starting or stopping).
        /// </summary>
        public int checkServiceStatus(string nome)
        {
            try
            {
                foreach (ServiceController servico in ServiceController.GetServices())
                {
                    if (servico.ServiceName != nome && servico.DisplayName != nome)
                        continue;
                    switch (servico.Status)
                    {
                        case ServiceControllerStatus.Running: return 1;
                        case ServiceControllerStatus.Stopped: return 2;
                        case ServiceControllerStatus.Paused: return 3;
                        case ServiceControllerStatus.StopPending:
                        case ServiceControllerStatus.PausePending: return 4;
                        default: return 5;
                    }
                }
            }
            catch (Exception)
            {
                // No service manager to ask: the service is not found.
            }
            return 0;
        }
    }
}
