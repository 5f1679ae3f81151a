/*
 * Exposes one static URL check, checkUrlOBBPlus, which returns false whatever URL it receives.
 */
using NetExpressCommonUtils;
using NetExpressRegra.OBBplus;
using NetExpressCommonUtils.Log;

namespace NetExpressRegra
{
    public class OBBPlus
    {
        public OBBPlus()
        {
            
        }

        public static bool checkUrlOBBPlus(string url)
        {
            return false;
        }
    }
}
