/*
 * Reads JSON text with JObject.Parse and maps selected properties into settings objects. ParseJSON
 * and ParseJSONJvChave select the object at the path in raiz and walk its direct properties,
 * ignoring names they don't know; ParseJSONWlist reads a fixed path. ParseJSONJvChave goes through
 * PropriedadeChave's static field, so its result can depend on earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Bootstrap;

namespace NetExpressRegra.JvJson
{
    public class JvJson
    {
        public JvJson()
        { }

        /// <summary>
        /// The token at raiz must be an object, since each child is cast to JProperty; a missing
        /// path yields null and the loop throws. Values are passed as text to JvVersion setters
        /// that parse them.
        /// </summary>
        public JvVersion ParseJSON(string stringFullOfJson, string raiz)
        {
            JToken jObject = JObject.Parse(stringFullOfJson);

            JvVersion version = new JvVersion();

            foreach (JProperty jtoken in jObject.SelectToken(raiz))
            {
                if (jtoken.Name == "Version")
                {
                    String value = (String)jtoken.Value;
                    version.setVersion(value);
                }
                else if (jtoken.Name == "Range1")
                {
                    string value = (String)jtoken.Value;
                    version.setRange1(value);
                }
                else if (jtoken.Name == "Range2")
                {
                    string value = (String)jtoken.Value;
                    version.setRange2(value);
                }
                else if (jtoken.Name == StringResources.GetString(5495))
                {
                    string arrayNotFormated = (String)jtoken.Value;
                    version.setExceptionsVersion(arrayNotFormated);
                }
            }

            return version;
        }

        /// <summary>
        /// Returns wlist.WlistExceptions as a list of strings, or null when that path is absent.
        /// </summary>
        public List<String> ParseJSONWlist(string stringFullOfJson)
        {
            JToken jObject = JObject.Parse(stringFullOfJson);

            string versionJson = (string)jObject.SelectToken("wlist.Version");
            JArray exceptions = (JArray)jObject.SelectToken("wlist.WlistExceptions");
            if (exceptions != null)
                return exceptions.ToObject<List<string>>();
            else
                return null;
        }

        public JvChave ParseJSONJvChave(string stringFullOfJson, string raiz)
        {
            JToken jObject = JObject.Parse(stringFullOfJson);

            JvChave version = new JvChave();

            foreach (JProperty jtoken in jObject.SelectToken(raiz))
            {
                if (jtoken.Name == "Version")
                {
                    String value = (String)jtoken.Value;
                    version.Version = value;
                }
                else if (jtoken.Name == "OpcoesJV")
                {
                    string value = (String)jtoken.Value;
                    // If the text matches no PropriedadeChave case, the static field keeps the
                    // code stored by an earlier call, and that code is copied here.
                    PropriedadeChave.setPropriedadeChave(value);
                    version.Opcoesjv = PropriedadeChave.getPropriedadeChave();
                }
                else if (jtoken.Name == "ResetArquivoManual")
                {
                    string value = (string)jtoken.Value;
                    // Only a case-insensitive "true" gives true; values such as "yes" or "1" give
                    // false.
                    version.ResetArquivoManual = value.ToLower() == "true";
                }
                else if (jtoken.Name == "AccessHttpPages")
                {
                    string value = (string)jtoken.Value;
                    version.AccessHttpPages = value.ToLower() == "true";
                }
            }
            return version;
        }
    }
}
