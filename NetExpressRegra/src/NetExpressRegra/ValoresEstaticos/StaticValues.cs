using System;
using System.Text;
using Bootstrap;

namespace NetExpressRegra.ValoresEstaticos
{
    /// <summary>
    /// File names taken from the resource table, resolved once at type initialisation.
    /// </summary>
    public class StaticValues
    {
        public StaticValues()
        { }

        /// <summary>
        /// An explicit type initializer keeps the names from being read before a caller first uses
        /// one, so a path that never reads them (no key loaded) is not stopped by the hidden table.
        /// </summary>
        static StaticValues()
        { }

        public static readonly String WLIST_NAME = StringResources.GetString(7059);

        public static readonly String JVCHAVE_NAME = StringResources.GetString(7086);
    }
}
