/*
 * Reports facts about the local machine: the Windows account name, the machine name and an IPv4
 * address. The address comes from resolving a host name through DNS and keeping only an IPv4
 * result that the first network interface with a gateway has also assigned to itself, so addresses
 * held only by interfaces without a gateway are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Principal;
using System.Web;

namespace NetExpressRegra.OBBplus.OBB
{
    public class InfoStation
    {

        public InfoStation()
        {

        }

        public string GetUserNameFromStation()
        {
            string username = WindowsIdentity.GetCurrent().Name;
            return username;
        }

        public string GetMachineNameFromStation()
        {
            string maquina = Environment.MachineName;
            return maquina;
        }

        public string GetIpAddressFromStation()
        {
            string nomeMaquina = GetMachineNameFromStation();
            return GetIpAddressFromStation(nomeMaquina);
        }

        public IPInterfaceProperties GetNetworkInterfaceProperties()
        {
            NetworkInterface nic = GetNetworkInterface();
            if (nic == null) return null;
            return nic.GetIPProperties();
        }

        /// <summary>
        /// Picks the first interface, in the order the system lists them, whose IP properties show
        /// at least one gateway address; returns null when none has one.
        /// </summary>
        public NetworkInterface GetNetworkInterface()
        {
            NetworkInterface[] nicArr = NetworkInterface.GetAllNetworkInterfaces();
            if (nicArr == null) return null;
            foreach (NetworkInterface item in nicArr)
            { 
                if (item.GetIPProperties().GatewayAddresses.FirstOrDefault() != null)
                {
                    return item;
                }
            }
            return null;
        }

        public String GetIpAddressFromStation(string hostName)
        {
            IPAddress[] addresslist = Dns.GetHostAddresses(hostName);
            List<string> retorno = new List<string>();
            foreach (IPAddress theaddress in addresslist)
            {
                if (theaddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    IPInterfaceProperties ips = GetNetworkInterfaceProperties();
                    if (ips == null) return string.Empty;
                    //guarda apenas o que a interface de rede ativa assumiu  
                    foreach (UnicastIPAddressInformation info in ips.UnicastAddresses)
                    {
                        if (info.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            if (info.Address.ToString() == theaddress.ToString())
                            {
                                return theaddress.ToString();
                            }
                        }
                    }
                } 
            }
            return string.Empty;
        }
    }
}
