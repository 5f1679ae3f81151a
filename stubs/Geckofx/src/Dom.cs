// Stand-in for the GeckoFx engine's document model: with no HTML parsed, a document's head and
// body are empty elements without attributes.
using System.Collections.Generic;
using Gecko.Collections;
using Gecko.DOM;

namespace Gecko
{
    public class GeckoDocument
    {
        public GeckoHeadElement Head { get; } = new GeckoHeadElement();
        public GeckoBodyElement Body { get; } = new GeckoBodyElement();
    }

    public class GeckoElement
    {
        /// <summary>
        /// The attribute's value, or null when the element has none.
        /// </summary>
        public string GetAttribute(string nome)
        {
            return null;
        }

        public IDomHtmlCollection<GeckoElement> GetElementsByTagName(string tagName)
        {
            return new ColecaoElementos();
        }

        private class ColecaoElementos : List<GeckoElement>, IDomHtmlCollection<GeckoElement>
        {
        }
    }
}

namespace Gecko.DOM
{
    public class GeckoHeadElement : GeckoElement
    {
    }

    public class GeckoBodyElement : GeckoElement
    {
        public int ScrollWidth { get; set; }
        public int ScrollHeight { get; set; }
    }
}

namespace Gecko.Collections
{
    public interface IDomHtmlCollection<T> : IEnumerable<T>
    {
    }
}
