/*
 * Parses the JSON string given to the constructor through JsonNetExpress and keeps the resulting
 * UpdateInfo in a private field.
 */
using NetExpressUpdaterUtil.Comm.Data;

namespace NetExpressRegra.AtualizacaoNetExpress
{
    public class UpdateAnalyzer
    {
        /// <summary>
        /// Set once, by the parse call made in the constructor.
        /// </summary>
        private UpdateInfo updateInfo;

        public UpdateAnalyzer(string jsonFromWebService)
        {
            this.parseJSON(jsonFromWebService);
        }

        private void parseJSON(string jsonFromWebService)
        {
            JsonNetExpress jsonNetExpress = new JsonNetExpress();
            this.updateInfo = jsonNetExpress.ParseJSON(jsonFromWebService);
        }

    }
}
