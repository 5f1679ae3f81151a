/*
 * Checks, parses and produces JSON for update data using Newtonsoft.Json. ParseJSON looks up the
 * section for the current program version and copies the fields of its 1p0 entry into an
 * UpdateInfo, including its dependency URLs and packages, while GerarJSON serializes any object to
 * JSON text. testeJSON lets a caller check that the text is a JSON object before calling
 * ParseJSON, which throws on such input instead of returning false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetExpressUpdaterUtil.Comm.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using NetExpressCommonUtils.Constantes;

namespace NetExpressRegra
{
    public class JsonNetExpress
    {
        public JsonNetExpress()
        {            
        }

        /// <summary>
        /// Returns true only when the text parses as a JSON object; a top-level array or malformed
        /// text gives false.
        /// </summary>
        public bool testeJSON(string stringFullOfJson)
        {
            try
            {
                JObject.Parse(stringFullOfJson);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public UpdateInfo ParseJSON(string stringFullOfJson)
        {
            JToken obj = JObject.Parse(stringFullOfJson);
            UpdateInfo updateInfo = new UpdateInfo();
            string caminho = NetExpressCommonUtils.Constantes.NetExpressConstantes.VERSAO;
            // Dots become 'p' so the version forms a single path step, since SelectToken reads
            // each dot as a step into a nested object: a version 1.2 becomes the path 1p2.
            caminho = caminho.Replace('.', 'p');            
            // Only the child property named 1p0 is used; if the version section is absent,
            // SelectToken yields null and the query throws, and if the section has no 1p0 entry
            // the returned UpdateInfo keeps its default values.
            foreach (JProperty item in from JProperty item in obj.SelectToken(caminho)
                                       where item.Name == "1p0"
                                       select item)
            {
                // exe name
                #region Objetos
                JToken element = item.Value;
                string nomeExecutavel = (string)element.SelectToken("NomeExecutavel");
                string url = (string)element.SelectToken("Url");
                JArray jsonURLs = (JArray)element.SelectToken("UrlsDepends");
                JArray jsonPackages = (JArray)element.SelectToken("Packages");
                string hashAtualizador = (string)element.SelectToken("HashUrl");
                string dataLimite = (string)element.SelectToken("DataLimite");
                string dataAtual = (string)element.SelectToken("DataAtual");
                string isExe = (string)element.SelectToken("IsExe");
                // The string casts give null for a missing key, but the bool cast for
                // FeedbackWindow throws when the key is absent or null.
                bool feedbackWindow = (bool)element.SelectToken("FeedbackWindow");
                #endregion
                updateInfo.NomeExecutavel = nomeExecutavel;
                updateInfo.Url = url;
                
                updateInfo.DataAtual = dataAtual;
                updateInfo.DataLimite = dataLimite;                
                //Urls para atualizar
                List<UpdateInfo.InfoUrl> urls = new List<UpdateInfo.InfoUrl>();
                // UrlsDepends must be present as an array; each entry contributes its
                // NomeExecutavel and Url, in array order.
                foreach (JToken urlObj in jsonURLs)
                {
                    UpdateInfo.InfoUrl info = new UpdateInfo.InfoUrl();
                    info.Name = (string)urlObj.SelectToken("NomeExecutavel");
                    info.Url = (string)urlObj.SelectToken("Url");
                    urls.Add(info);
                }
                updateInfo.UrlsDepends = urls;
                // Packages
                List<PackageInfo> packages = new List<PackageInfo>();
                // Package entries read the same two keys as the dependency URLs plus their own
                // HashUrl.
                foreach (JToken urlObj in jsonPackages)
                {
                    PackageInfo info = new PackageInfo();
                    info.Name = (string)urlObj.SelectToken("NomeExecutavel");
                    info.Url = (string)urlObj.SelectToken("Url");
                    info.HashUrl = (string)urlObj.SelectToken("HashUrl");
                    packages.Add(info);
                }
                updateInfo.Packages = packages;
                updateInfo.HashAtualizador = hashAtualizador;
                // Case is ignored against TRUE, so "true" and "True" both set IsExe; any other
                // text clears it, and a missing IsExe throws.
                updateInfo.IsExe = isExe.ToUpper() == "TRUE";
                updateInfo.FeedbackWindow = feedbackWindow;
            }
            return updateInfo;
        }

        public string GerarJSON(object obj)
        {
            // Uses default serializer settings, so the output is compact with no indentation.
            return JsonConvert.SerializeObject(obj);           
        }
    }
}
