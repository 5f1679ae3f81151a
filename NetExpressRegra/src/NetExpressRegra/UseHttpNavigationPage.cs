/*
 * Holds a process-wide flag in a static field, shared by every instance and read or written
 * through IsUseHttp.
 */
namespace NetExpressRegra
{
    public class UseHttpNavigationPage
    {
        /// <summary>
        /// False until something sets it.
        /// </summary>
        private static bool _isUseHttp;

        public UseHttpNavigationPage()
        {
            
        }

        public static bool IsUseHttp
        {
            get {
                return _isUseHttp;
            }
            set { _isUseHttp = value; }
        }//FIM PROPERTY
    }//FIM CLASS
}
