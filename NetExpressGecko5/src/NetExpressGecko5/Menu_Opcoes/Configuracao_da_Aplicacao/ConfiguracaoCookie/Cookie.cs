using Gecko;
using NetExpressCommonUtils.SQL;
using System.Threading;

namespace NetExpressGecko5.Menu_Opcoes.Configuracao_da_Aplicacao.ConfiguracaoCookie
{
    /// <summary>
    /// Clears Geckofx cookies and records the cookie table row counts before and after, so the
    /// caller can tell whether the deletion reached the database.
    /// </summary>
    public class Cookie
    {
        private int _linhasAntesDeTratativa;
        private int _linhasDepoisDeTratativa;

        public Cookie()
        {
        }

        public void LimparCookie()
        {

            string pDiretorio = Gecko.Xpcom.ProfileDirectory;
            //verifica o número de linhas no banco de dados antes do processo.

            NetExpressCommonUtils.SQL.ConsultaCookiesGeckofx cookieConsulta = new ConsultaCookiesGeckofx(pDiretorio);
            this._linhasAntesDeTratativa = cookieConsulta.ConsultarLinhas();

            //Sistema de deleção do componente geckofx
            nsICookieManager cookieManager = Gecko.Xpcom.GetService<nsICookieManager>("@mozilla.org/cookiemanager;1");
            // QueryInterface makes sure the service object is used through the nsICookieManager
            // interface before RemoveAll is called.
            cookieManager = Gecko.Xpcom.QueryInterface<nsICookieManager>(cookieManager);

            cookieManager.RemoveAll();

            // The wait gives the cookie store time to write the removal to the database before the
            // second count; a shorter wait can still show the old rows and count as a failure.
            Thread.Sleep(1000);


            //Verifica o número de linhas no banco de dados depois do processo.
            this._linhasDepoisDeTratativa = cookieConsulta.ConsultarLinhas();
        }

        public int NumeroLinhasAntes
        {
            get
            {
                return this._linhasAntesDeTratativa;
            }
        }

        public int NumeroLinhasDepois
        {
            get
            {
                return this._linhasDepoisDeTratativa;
            }
        }
    }
}
