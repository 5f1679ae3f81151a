/*
 * Loads three kinds of JSON files from disk and turns each into the object its caller needs. Each
 * reader reads the whole file, cuts it down to the part starting at the first '{' with the shared
 * base helper, and hands that text to a new JvJson parser. The info reader parses one text three
 * times and packs the results into a JvInfos, the key reader returns one JvChave, and the
 * whitelist reader returns a string list. Any exception in reading or parsing, including a file
 * with no '{', ends in a null result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NetExpressCommonUtils.Log;
using NetExpressRegra.JvJson;
namespace Bootstrap
{
    internal class JvInfosReader : JsonPayloadBase
    {
        /// <summary>
        /// Reads and parses inside one try block, logging a progress entry between steps; on any
        /// failure it logs the exception and returns null rather than a partly filled JvInfos.
        /// </summary>
        public JvInfos ReadJvInfos(string path)
        {
            NetExpressLogInfo logInfo = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, StringResources.GetString(396));
            logInfo.Funcao = StringResources.GetString(3556);
            logInfo.log(StringResources.GetString(3579));
            try
            {
                logInfo.log(StringResources.GetString(3622));
                string text = File.ReadAllText(path);
                logInfo.log(StringResources.GetString(3633));
                // With no '{' in the file, IndexOf gives -1 and Substring throws, which lands in
                // the catch below.
                text = StripToJsonBody(text);
                logInfo.log(StringResources.GetString(3644));
                JvJson jvJson = new JvJson();
                logInfo.log(StringResources.GetString(3655));
                // The same stripped text is parsed three times; only the second argument changes
                // between the calls.
                JvVersion jvVersion = jvJson.ParseJSON(text, StringResources.GetString(3666));
                logInfo.log(StringResources.GetString(3673));
                JvVersion jvVersion2 = jvJson.ParseJSON(text, StringResources.GetString(3684));
                logInfo.log(StringResources.GetString(3691));
                JvVersion jvVersion3 = jvJson.ParseJSON(text, StringResources.GetString(3702));
                logInfo.log(StringResources.GetString(3709));
                // The three results go to setJv6, setJv7 and setJv8 in the order they were parsed,
                // so changing a key above changes what lands in that slot.
                JvInfos jvInfos = new JvInfos();
                logInfo.log(StringResources.GetString(3720));
                jvInfos.setJv6(jvVersion);
                logInfo.log(StringResources.GetString(3731));
                jvInfos.setJv7(jvVersion2);
                logInfo.log(StringResources.GetString(3742));
                jvInfos.setJv8(jvVersion3);
                logInfo.log(StringResources.GetString(3755));
                return jvInfos;
            }
            catch (Exception ex)
            {
                string text2 = ex.ToString();
                // Both error entries carry the full exception text, stack trace included, under
                // two different prefixes.
                logInfo.log(StringResources.GetString(3786) + text2, LorneDex.LogLevel.ERROR);
                logInfo.log(StringResources.GetString(3881) + text2, LorneDex.LogLevel.ERROR);
                return null;
            }
        }
    }
    internal class JvChaveReader : JsonPayloadBase
    {
        /// <summary>
        /// Unlike the other readers it logs nothing: any exception is swallowed and null is
        /// returned.
        /// </summary>
        public JvChave ReadJvChave(string path)
        {
            try
            {
                string text = File.ReadAllText(path);
                JvJson jvJson = new JvJson();
                text = StripToJsonBody(text);
                JvChave jvChave = jvJson.ParseJSONJvChave(text, StringResources.GetString(3936));
                return jvChave;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
    internal class JvWhitelistReader : JsonPayloadBase
    {
        /// <summary>
        /// Wraps ReadWhitelistFile with entry and exit log lines; a null from it passes straight
        /// through to the caller.
        /// </summary>
        public List<string> ReadWhitelist(string path)
        {
            NetExpressLogInfo netExpressLogInfo = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, StringResources.GetString(3951));
            netExpressLogInfo.Funcao = StringResources.GetString(3992);
            netExpressLogInfo.log(StringResources.GetString(4033));
            netExpressLogInfo.log(StringResources.GetString(4094));
            List<string> result = ReadWhitelistFile(path);
            netExpressLogInfo.log(StringResources.GetString(4105));
            return result;
        }
        private List<string> ReadWhitelistFile(string path)
        {
            NetExpressLogInfo netExpressLogInfo = new NetExpressLogInfo(NetExpressLogger.getInstance().Logger, StringResources.GetString(3951));
            netExpressLogInfo.Funcao = StringResources.GetString(4154);
            netExpressLogInfo.log(StringResources.GetString(4179));
            netExpressLogInfo.log(StringResources.GetString(4224), LorneDex.LogLevel.ERROR);
            try
            {
                netExpressLogInfo.log(StringResources.GetString(4289));
                string text = File.ReadAllText(path);
                netExpressLogInfo.log(StringResources.GetString(4302));
                JvJson jvJson = new JvJson();
                netExpressLogInfo.log(StringResources.GetString(4315));
                text = StripToJsonBody(text);
                netExpressLogInfo.log(StringResources.GetString(4328));
                // The strip must come before ParseJSONWlist, since any text ahead of the first '{'
                // is removed only by that step.
                return jvJson.ParseJSONWlist(text);
            }
            catch (Exception ex)
            {
                string text2 = ex.ToString();
                netExpressLogInfo.log(StringResources.GetString(3786) + text2, LorneDex.LogLevel.ERROR);
                netExpressLogInfo.log(StringResources.GetString(3881) + text2, LorneDex.LogLevel.ERROR);
                return null;
            }
        }
    }
}
