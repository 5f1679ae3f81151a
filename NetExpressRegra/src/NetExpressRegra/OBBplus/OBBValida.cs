/*
 * Checks a signature over a text using a public key held as a hex constant, and tests whether a
 * URL looks like an OBB service address. validarAssinatura turns the key into bytes, builds a
 * ValidaAssinatura from them and passes it the normalized text and the decoded signature; the
 * verification itself happens in ValidaAssinatura.validar. The log entries only mark the progress
 * of each step.
 */
using System;
using System.Linq;
using System.Text;
using NetExpressCommonUtils;
using NetExpressCommonUtils.Log;

namespace NetExpressRegra.OBBplus
{
    public class OBBValida
    {

        /// <summary>
        /// Hex-encoded key material, decoded by HexUtil.HexStringToBytes on each call to
        /// validarAssinatura.
        /// </summary>
        private String DSA_PUB_KEY = "308201ce02820100824289c8332f0ca0a782f331b1b6e6656f4a737f5d77e69d23b70dc4c59146af2a72d923469ea7cf00f5f99e3b3c09f49520408dc144c16eefdf9200d857ffbc36951a9920951cf83ef29b9895b37182c2cbfd33cc5594e98a850144ea04119f022ba07641e75f1bac8d2b3f021c108a12350f0039d07ac1b4ac40e6b87119d0f29f23c3b34e1e4780c04d3402cc6ee4c59e3f2438d130ed796ca920c96031f3c373c6b017c03b446a0170855a0e50968983321a71ae5043b48cdab1c937cecca84c228f3bf5d64368f9bc0fd80cb6f054fc0f7dda3d1a3b882c480ceafbcc14b888bcf16e0d9fac16a651d6a74a31c56832b4e45303c3484e3f8302820100095f4d135fea27b9347277ebdff2ab6c21ab22402140848199aac03172eb3383adf219319e2b225462a9829b9dc6e78d4cec7efcda36f0635b23b3d0ff649f57cd7cdeab8724f672ef8c9ac0fc05925e7edf0cd6b1d5d91605c65e73f7afe4fa6243307fea2f049172bb6ed81f78a16e93ff38b1e181f17729b611a0c0346c89f6df33e6939f9ef265f88e05fe921dcc728685f8680acfa0bc6f8a34182ec3b328f56222569942de39179ef9659f02b271f493937314d0a5105e20ac5f1fd38dd3a76c46e40b78c13b96f1004ceb1c36f1cfdad7252d8c1de4c5b2150cdd059819ba8e56cdb299a6abec1325dafc00dcb5195a878376efede7b0382820100013de0ac11322eedc7f7b133d071a72d4ff41aa32c22e29090a648748fa6f905a50ef63e66c06a18eeb24b63cd69b70d9e74c7cfc53598fcbd44b016c692ad3bf0e18211e44e436e951333c6cc21fab8bd0cddc82a08c9c6db4011a92a97299de06506a05d9312f3fbcb3aee28ff5b1630da0240a8dbfc05d08c6bcdbc1c0c022f44fca1c0084943c433de7002a7cb8d79b7fd15abdce960df252438397b5828b2442dfeb705483fdd9be53122424c2997320d6af55b60a212c39117852f845f776d14d56c57ed9cc1e1b0b0710fe999a4c766c9118451ba1bc0047891894589c540def4c9a09faa597ea0c5595b75e3af05681b6470242c4368fed540b0728510516bbf80bb38201040b14b8806bd35ffc23f615f1bd3ed77d95744f4fdaaa1f25ba002f02840904da0159e42ec28e325dfc38a6dddabad74304215efa6ad2214929187c5143a069a8dae7b8d87159c56b2acb556eb2b31069cabb51ad760d0d985cfe2fe96c7fe28e0a074a5d931936a45960e7344a5bcb28113f0c9f02f5c77296aa98fe6f793f93ef1f91c9b506c050fd8a34a49182af37ccec9712c4814fc7265df959f0fc7d52085be639b498fb9150ec13eea5ac92e501c84f040ec32dd031ea9130f746981963150c7a9";

        public OBBValida()
        { }
        
        public bool validarAssinatura(String text, String signature)
        {
            NetExpressLogInfo logAux = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, "OBB_PLUS");
            logAux.Funcao = "NetExpressRegra.OBB_Plus";
            logAux.log("Iniciando validação de assinatura...");

            logAux.log("DSA_PUB_KEY[] = ");
            byte[] pubKey = HexUtil.HexStringToBytes(DSA_PUB_KEY);
            logAux.log("pubKey[] = ");
            ValidaAssinatura validacao = new ValidaAssinatura(pubKey);
            logAux.log("validacao = ");
            // The signature arrives as Base64; text that isn't valid Base64 makes
            // Convert.FromBase64String throw a FormatException before any check is made.
            byte[] dataSign = Convert.FromBase64String(signature);
            logAux.log("dataSign[] = ");
            // The text is upper-cased with the current culture and trimmed before UTF-8 encoding,
            // so for "  abc " the bytes checked against the signature are those of "ABC"; a null
            // text throws here.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text.ToUpper().Trim());
            logAux.log("data[] = ");
            bool result = validacao.validar(data, dataSign);
            logAux.log("result = ");
            return result;
        }

        public bool validaUrlOBB(String urlVal)
        {
            if (urlVal.Contains("http://"))
            {
                if (urlVal.Contains(".com/o-obb-ws"))
                {
                    return true; //caso seja url retorna true
                }
            } 
            return false;
        }
    }
}
