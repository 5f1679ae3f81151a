using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace NetExpressCommonUtils.XMLNE
{
    public class ReadXML
    {
        /// <summary>
        /// The domain names of a domain file: the text of each child of every element named
        /// elemento, e.g. &lt;configuracoes&gt;&lt;dominio&gt;banco.example&lt;/dominio&gt;&lt;/configuracoes&gt;. The
        /// file's first line is its signature, so the XML starts after it.
        /// </summary>
        public List<string> parseXML(string elemento, string caminho)
        {
            string[] linhas = File.ReadAllLines(caminho);
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(string.Join("\n", linhas, 1, linhas.Length - 1));
            List<string> dominios = new List<string>();
            foreach (XmlNode no in xml.GetElementsByTagName(elemento))
            {
                foreach (XmlNode filho in no.ChildNodes)
                {
                    if (filho.NodeType == XmlNodeType.Element)
                        dominios.Add(filho.InnerText.Trim());
                }
            }
            return dominios;
        }
    }
}
