/*
 * Holds up to three JvVersion entries, one per key 6, 7 and 8, and hands them out through
 * getJvVersion, which JvAnalize uses to validate the client version. Each slot is null until one
 * of its setters runs. Every slot has two setters: one builds a new object from three strings, the
 * other stores an object built elsewhere.
 */
namespace NetExpressRegra.JvJson
{
    public class JvInfos
    {
        private JvVersion jv6;
        private JvVersion jv7;
        private JvVersion jv8;

        
        public JvInfos()
        {
        }

        /// <summary>
        /// Builds a fresh JvVersion from the three strings; how they are converted is left to
        /// JvVersion's own setters.
        /// </summary>
        private JvVersion setInitJvObj(string range1, string range2, string exceptions)
        {

            JvVersion jvObj = new JvVersion();
            jvObj.setRange1(range1);
            jvObj.setRange2(range2);
            jvObj.setExceptionsVersion(exceptions);

            return jvObj;
        }

        /// <summary>
        /// Any index other than 6, 7 or 8 returns null, as does a slot that was never set.
        /// </summary>
        public JvVersion getJvVersion(int index)
        {

            switch (index)
            {
                case 6:
                    return jv6;

                case 7:
                    return jv7;

                case 8:
                    return jv8;

                default:
                    return null;
            }
        }

        public void setJv6(string range1, string range2, string exceptions)
        {
            jv6 = setInitJvObj(range1, range2, exceptions);
            
        }

        /// <summary>
        /// This overload stores an already built JvVersion instead of building one from strings.
        /// </summary>
        public void setJv6(JvVersion jvObj)
        {
            jv6 = jvObj;
        }
        

        public void setJv7(string range1, string range2, string exceptions)
        {
            jv7 = setInitJvObj(range1, range2, exceptions);
        }

        public void setJv7(JvVersion jvObj)
        {
            jv7 = jvObj;
        }

        public void setJv8( string range1, string range2, string exceptions)
        {
            jv8 = setInitJvObj(range1, range2, exceptions);
        }

        public void setJv8( JvVersion jvObj)
        {
            jv8 = jvObj;
        }

        public JvVersion getJv6()
        {
            return jv6;
        }

        public JvVersion getJv7()
        {
            return jv7;
        }

        public JvVersion getJv8()
        {
            return jv8;
        }
    }
}
