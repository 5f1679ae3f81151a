using System;
using System.IO;

namespace NetExpressCommonUtils
{
    public static class Utils
    {
        public static string getTempPath()
        {
            return Path.GetTempPath();
        }

        public static string getPathStartupApplication()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string getAppDataRoaming()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// The engine's folder, "xulrunner" next to the program.
        /// </summary>
        public static string getPathXulrunner()
        {
            return Path.Combine(getPathStartupApplication(), "xulrunner");
        }
    }
}
