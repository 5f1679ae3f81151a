using NetExpressUpdaterUtil.Comm.Data;

namespace NetExpressRegra.AtualizacaoNetExpress
{
    public class UpdateAnalyzer
    {
        private UpdateInfo updateInfo;

        /// <summary>
        /// The JSON is parsed once, in the constructor, and the result kept in updateInfo.
        /// </summary>
        public UpdateAnalyzer(string jsonFromWebSerivce)
        {
            this.parseJSON(jsonFromWebSerivce);
        }

        private void parseJSON(string jsonFromWebSerivce)
        {
            JsonNetExpress jsonNetExpress = new JsonNetExpress();
            this.updateInfo = jsonNetExpress.ParseJSON(jsonFromWebSerivce);
        }

    }
}
