namespace App {
    using System;
    using NetExpressCommonUtils.Entidade;

    class BrowserState {
        public static readonly String HomeUrl = "https://bank.example";
        public static readonly String BlankUrl = "about:blank";
        /// <summary>
        /// Process-wide shared state; all tabs read and write these same fields.
        /// </summary>
        public static Favorito Favorite = null;
        public static string CurrentUrl = null;
        public static bool NavigationStarted = false; //indica que a navegação ainda não foi iniciada
    }
}
