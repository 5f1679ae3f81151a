/*
 * Process-wide static state that JavaEmbarcado fills from signed files, plus the flags that gate
 * starting the embedded Java.
 */
using NetExpressRegra.JvJson;
using System.Collections.Generic;

namespace NetExpressRegra.Java
{
    public class JavaInfo
    {
        public static List<string> WHITE_URLS;
        public static JvInfos jvInfosJson;
        public static JvChave jvChave;
        public static bool javaIsEnable = false;
        public static bool podeLigarJavaEmbarcado = false;
    }
}
