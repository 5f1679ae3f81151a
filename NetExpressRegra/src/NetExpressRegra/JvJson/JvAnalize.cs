/*
 * Decides two things for the Java side of the program: whether a URL is allowed by the configured
 * whitelist, and whether the Java version reported on the client is accepted by the version table.
 * checkJavaURL walks JavaInfo.WHITE_URLS and hands each cleaned entry to urlPertenceAWhiteList,
 * which compares scheme, host, port and path. checkJavaVersionInClient takes the raw output lines
 * from JvCheckVersion and reduces them to one version token with parserToReturnJavaVersion. It
 * then looks up the second number in JavaInfo.jvInfosJson and tests the last number against that
 * entry. Both public checks read shared static state from JavaInfo and return false when that
 * state is null.
 */
using NetExpressCommonUtils;
using NetExpressCommonUtils.Log;
using NetExpressRegra.Java;
using LorneDex;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetExpressRegra.JvJson
{
    public class JvAnalize
    {
        public JvAnalize() { }

        /// <summary>
        /// Returns true as soon as one whitelist entry matches, and false when the list is null,
        /// when the URL is not an absolute URI, or when no entry matches.
        /// </summary>
        public bool checkJavaURL( string url )
        {
            string PNOME = StaticNames.PackName;
            string FUNNM = "checkJavaURL";

            NetExpressCommonUtils.Log.NetExpressLogInfo logg = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressLogger.getInstance().Logger, PNOME);
            logg.Funcao = FUNNM;

            logg.log("Verificando se a URL e valida");

            List<string> whiteList = JavaInfo.WHITE_URLS;

            if(whiteList == null )
            {
                logg.log("whiteList retornou nulo", LogLevel.INFO);

                return false;
            }

            logg.log("Buscando a URL", LogLevel.INFO);
            Uri uriConsulta;
            // On failure TryCreate leaves uriConsulta null, so the null test inside the loop
            // rejects every entry and the method ends with false.
            Uri.TryCreate(url, UriKind.Absolute, out uriConsulta);

            foreach (string nm in whiteList)
            {
                string nomeUrl = nm;

                // Everything up to and including the first '#' is dropped, so an entry like
                // "a#example.com/app" is compared as "example.com/app".
                if( nomeUrl.Contains("#") )
                {
                    Int32 indexOfWallEL = nomeUrl.IndexOf("#") +1;
                    nomeUrl = nomeUrl.Substring(indexOfWallEL);
                }

                logg.log("URL de consulta:" + url, LogLevel.INFO);
                logg.log("URL na whitelist:" + nomeUrl, LogLevel.INFO);

                if ( uriConsulta != null && urlPertenceAWhiteList(uriConsulta, nomeUrl) )
                {
                    logg.log("Retornando URL como valida", LogLevel.INFO);
                    return true;    
                }

                
            }
            logg.log("Retornando se a url e valida", LogLevel.INFO);
            return false;
        }

        private static bool urlPertenceAWhiteList(Uri alvo, string entrada)
        {
            string padrao = entrada == null ? string.Empty : entrada.Trim();
            if (padrao.Length == 0)
            {
                return false;
            }

            bool comEsquema = padrao.Contains("://");
            Uri uriPadrao;
            if (!Uri.TryCreate(comEsquema ? padrao : alvo.Scheme + "://" + padrao, UriKind.Absolute, out uriPadrao))
            {
                return false;
            }

            if (comEsquema && !string.Equals(alvo.Scheme, uriPadrao.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            bool hostOk = string.Equals(alvo.Host, uriPadrao.Host, StringComparison.OrdinalIgnoreCase)
                || (!comEsquema && alvo.Host.EndsWith("." + uriPadrao.Host, StringComparison.OrdinalIgnoreCase));
            if (!hostOk)
            {
                return false;
            }

            // IsDefaultPort is true when the entry gives no port or the scheme's standard one,
            // such as 443 for https, so such entries accept any target port.
            if (!uriPadrao.IsDefaultPort && alvo.Port != uriPadrao.Port)
            {
                return false;
            }

            string caminhoPadrao = uriPadrao.AbsolutePath;
            string caminho = alvo.AbsolutePath;
            if (!caminho.StartsWith(caminhoPadrao, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // An entry without a path has AbsolutePath "/", which ends with "/" and so accepts
            // every path on the host.
            return caminhoPadrao.EndsWith("/") || caminho.Length == caminhoPadrao.Length || caminho[caminhoPadrao.Length] == '/';
        }

        /// <summary>
        /// Accepts the client's Java only when all three hold: the second version number selects an
        /// entry in JvInfos, the last number lies inside that entry's Range1..Range2 inclusive, and
        /// that number also appears in the entry's exceptions list. Every other path returns false.
        /// </summary>
        public bool checkJavaVersionInClient()
        {
            string PNOME = StaticNames.PackName;
            string FUNNM = "checkJavaVersionInClient";

            NetExpressCommonUtils.Log.NetExpressLogInfo logg = new NetExpressCommonUtils.Log.NetExpressLogInfo(NetExpressLogger.getInstance().Logger, PNOME);
            logg.Funcao = FUNNM;

            logg.log("Verificando se a versão é valida");
            
            JvCheckVersion check = new JvCheckVersion();

            logg.log("Recuperando a versão do java no cliente", LogLevel.INFO);

            List<string> textVersion = check.returnJvCheckVersion();
            string returnCheckValues = parserToReturnJavaVersion(textVersion);

            logg.log("Versão retornada do instalador:", LogLevel.INFO);

            logg.log("Origem="+textVersion.Count.ToString()+"   Quatidade de itens retornados:" + returnCheckValues, LogLevel.INFO);

            if( !string.IsNullOrEmpty(returnCheckValues))
            {

                logg.log("Convertendo e buscando o valor no do JVINFOS", LogLevel.INFO);


                // Quotes become spaces and then all whitespace is removed, which joins the update
                // number onto the third part, so "1.8.0 121" from the parser ends as "1.8.0121".
                returnCheckValues = returnCheckValues.Replace('"',' ');

                returnCheckValues = Regex.Replace(returnCheckValues, @"\s+", "");

                logg.log("Spliting e buscando os caracters  do JVINFOS", LogLevel.INFO);
                
                char[] splitChar = {'.'};

                string[] allVersion = returnCheckValues.Split(splitChar);

                logg.log("Verificando se houve o split", LogLevel.INFO);
                if(allVersion == null)
                {
                    return false;
                }
                logg.log("Verificando se o split esta com 3 numeros", LogLevel.INFO);
                // Exactly three dot-separated parts are required; "1.8.0121" gives "1", "8" and
                // "0121".
                if( allVersion.Length != 3 )
                {
                    return false;
                }
                    

                logg.log("Convertendo String 1 to number", LogLevel.INFO);
                string stringChr1 = allVersion[1];

                logg.log("Conversao da Staring 1 para numero", LogLevel.INFO);
                if(stringChr1 == null)
                {
                    return false;
                }

                logg.log("Convertendo String 2 to number", LogLevel.INFO);
                string stringChr2 = allVersion[2].Trim();

                logg.log("Verificando se ha valores de consulta para JVINFO", LogLevel.INFO);
                if(stringChr2 == null )
                {
                    return false;
                }

                logg.log("Verificando se ha valores no jvInfo", LogLevel.INFO);
                JvInfos infos = JavaInfo.jvInfosJson;

                logg.log("Verificando se ha valores no jvInfo não nulo", LogLevel.INFO);
                if(infos == null)
                {
                    return false;
                }

                logg.log("Convertendo o valores do split para verificar que valor buscar no JVINFOs", LogLevel.INFO);
                // Int32.Parse throws FormatException on a non-numeric part, and nothing here
                // catches it, so it reaches the caller. In the example, "8" selects the entry
                // stored under key 8.
                Int32 valor = Int32.Parse(stringChr1);

                logg.log("Buscando o jvVersion verificando qual opcao foi retornada  do infos", LogLevel.INFO);
                JvVersion jvVers = infos.getJvVersion(valor);

                logg.log("Verificando o que voltou do Jvversion", LogLevel.INFO);
                if (jvVers == null)
                {
                    return false;
                }

                logg.log("Convertendo a StringChr2 para numero para verificar se ele esta no periodo certo", LogLevel.INFO);
                // Leading zeros are dropped: "0121" parses to 121, the number tested against the
                // range and the exceptions.
                Int32 versaoJv = Int32.Parse(stringChr2);

                logg.log("Verificando se a versão esta dentro do periodo Range1  e Range2", LogLevel.INFO);
                if (versaoJv >= jvVers.getRange1() && versaoJv <= jvVers.getRange2())
                {
                    logg.log("Verificando se a versão esta na lista encontrada dentro de exceção", LogLevel.INFO);
                    // Inside the range, only membership in the exceptions list yields true; a
                    // version that is in range but not listed returns false.
                    foreach (Int32 it in jvVers.getExceptionsVersion())
                    {
                        logg.log("Buscando a versão", LogLevel.INFO);
                        if (it == versaoJv)
                        {
                            logg.log("versão procurada e valida", LogLevel.INFO);
                            return true;
                        }
                    }

                    logg.log("Versão procurada e invalida", LogLevel.INFO);
                    return false;
                }
               
            }
            logg.log("Versão procurada e invalida", LogLevel.INFO);
            return false;

        }

        /// <summary>
        /// Picks the first line containing "version" in any case, then that line's first
        /// space-separated token containing a dot, and turns underscores into spaces. Example: java
        /// version "1.8.0_121" gives 1.8.0 121 still wrapped in its quotes. Returns an empty string
        /// when no line or no token qualifies.
        /// </summary>
        public string parserToReturnJavaVersion(List<string> values)
        {

            string stringBd = "";

            foreach (string it in values)
            {
                if (it.ToLower().Contains("version"))
                {
                    stringBd = it;
                    break;
                }
                    
            }

            if( !string.IsNullOrEmpty(stringBd) )
            {
                string[] versionAll = stringBd.Split(' ');

                foreach( string str in versionAll )
                {
                    // Reset on each pass so that, when no token has a dot, the result after the
                    // loop is empty rather than the last token.
                    stringBd = string.Empty;
                    if (str.Contains('.'))
                    {
                        stringBd = str;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(stringBd))
                {

                    stringBd = stringBd.Trim();

                    if (stringBd.Contains('_'))
                    {
                        stringBd = stringBd.Replace('_', ' ');
                    }

                    stringBd = stringBd.Trim();

                }
            }
            return stringBd;
        }

    }
}
