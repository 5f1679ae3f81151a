using System.IO;
using System.Xml;
using NetExpressCommonUtils.Constantes;

namespace NetExpressCommonUtils.Proxy
{
    /// <summary>
    /// The proxy set in ConfigProxy.xml under APPLICATION_USED_FOLDER, e.g.
    /// &lt;ConfigProxy&gt;&lt;Servidor&gt;proxy&lt;/Servidor&gt;&lt;Porta&gt;3128&lt;/Porta&gt;&lt;Dominio&gt;CORP&lt;/Dominio&gt;&lt;Usuario&gt;ana&lt;/Usuario&gt;&lt;Senha&gt;x&lt;/Senha&gt;&lt;/ConfigProxy&gt;.
    /// </summary>
    public class ConfigProxy
    {
        public string Servidor { get; private set; }
        public int Porta { get; private set; }
        public string Dominio { get; private set; }
        public string Usuario { get; private set; }
        public string Senha { get; private set; }

        /// <summary>
        /// The configured proxy, or null when there is no settings file.
        /// </summary>
        public static ConfigProxy getInstance()
        {
            string arquivo = Path.Combine(NetExpressConstantes.APPLICATION_USED_FOLDER, "ConfigProxy.xml");
            if (!File.Exists(arquivo))
                return null;
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.Load(arquivo);
            ConfigProxy config = new ConfigProxy();
            config.Servidor = Ler(xml, "Servidor");
            config.Porta = int.Parse(Ler(xml, "Porta"));
            config.Dominio = Ler(xml, "Dominio");
            config.Usuario = Ler(xml, "Usuario");
            config.Senha = Ler(xml, "Senha");
            return config;
        }

        private static string Ler(XmlDocument xml, string campo)
        {
            XmlNode no = xml.SelectSingleNode("//" + campo);
            return no == null ? string.Empty : no.InnerText;
        }

        public bool haveCredentials()
        {
            return Usuario.Length > 0;
        }
    }
}
