/*
 * Builds a semicolon-separated string from the OBB configuration fields, and the service URI from
 * a host and port.
 */
using System;
using NetExpressCommonUtils.Entidade;

namespace NetExpressRegra.OBBplus
{
    public class ValoresOBB
    {
        private String valor_split = ";";
        private String flag_separador = "";
        public ValoresOBB()
        { }

        /// <summary>
        /// Appends eight fields in fixed order, each followed by ';', so values A to H give
        /// "A;B;C;D;E;F;G;H;"; flag_separador is empty and adds nothing, and null fields become
        /// empty text.
        /// </summary>
        public String GetValorAss(ConfigOBBPlus configOBBPlus)
        {
            String ass = "";

            ass = ass + configOBBPlus.EndSrvObb + valor_split;
            ass = ass + configOBBPlus.PtSrvObb + valor_split + flag_separador;
            ass = ass + configOBBPlus.IpLocSol + valor_split;
            ass = ass + configOBBPlus.IpReq + valor_split;
            ass = ass + configOBBPlus.MacLocSol + valor_split;
            ass = ass + configOBBPlus.VersaoApp + valor_split;
            ass = ass + configOBBPlus.IdInstObb + valor_split;
            ass = ass + configOBBPlus.FlagObb + valor_split + flag_separador;

            return ass;
        }

        public Uri GetUriToAccess(string urlToRequestOBB, string portaToRequestOBB)
        {
            if (String.IsNullOrEmpty(urlToRequestOBB)) return null;
            if (String.IsNullOrEmpty(portaToRequestOBB)) return null;
            UriBuilder builder = new UriBuilder("http://" + urlToRequestOBB + ".com/o-obb-ws");
            builder.Port = Int32.Parse(portaToRequestOBB);
            return builder.Uri;
        }
    }
}
