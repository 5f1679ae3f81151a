/*
 * Drops any text ahead of the first opening brace so the remainder starts at the JSON object.
 */
using System;
namespace Bootstrap
{
    internal class JsonPayloadBase
    {
        protected string StripToJsonBody(string json)
        {
            int num = json.IndexOf('{');
            json = json.Substring(num);
            return json;
        }
    }
}
