/*
 * Holds a version number, two integer range bounds and a list of integer exceptions, each filled
 * from text by its setter and read back through a getter; fields never set stay 0, or null for the
 * list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NetExpressRegra.JvJson
{
    public class JvVersion
    {
        private int m_iVersion;
        private int m_iRange1;
        private int m_iRange2;
        private List<int> m_wlistExceptions;

        public JvVersion()
        { }


        public void setVersion(string value)
        {
            this.m_iVersion = Int32.Parse(value);
        }

        public int getVersion()
        {
            return this.m_iVersion;
        }

        public void setRange1(string value)
        {
            this.m_iRange1 = Int32.Parse(value);
        }

        public int getRange1()
        {
            return this.m_iRange1;
        }

        public void setRange2(string value)
        {
            this.m_iRange2 = Int32.Parse(value);
        }

        public int getRange2()
        {
            return this.m_iRange2;
        }

        /// <summary>
        /// Splits on ';' and parses every piece, so "3;7;12" becomes [3, 7, 12]; an empty string or
        /// a trailing ';' leaves an empty piece and Int32.Parse throws.
        /// </summary>
        public void setExceptionsVersion(string arrayNotFormated)
        {
            String[] arrayNotFormatedSplit = arrayNotFormated.Split(';');
            List<int> arrayLista = new List<int>();

            foreach (String val in arrayNotFormatedSplit)
            {
                arrayLista.Add(Int32.Parse(val));
            }
            this.m_wlistExceptions = arrayLista;
        }

        public List<int> getExceptionsVersion()
        {
            return this.m_wlistExceptions;
        }

    }
}
