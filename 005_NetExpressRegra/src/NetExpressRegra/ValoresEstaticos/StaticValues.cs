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

        public static readonly String WLIST_NAME = StringResources.GetString(7059);

        public static readonly String JVCHAVE_NAME = StringResources.GetString(7086);
    }
}
