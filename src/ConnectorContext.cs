using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;

namespace brabeBex
{
    /// <summary>
    /// Decodes the JSON answers of the services for AdWordsHttpClient.FindJsonValue.
    /// </summary>
    internal class ConnectorContext
    {
        /// <summary>
        /// Returns the members of the JSON object as a 2 x N array: names in row 0, values as
        /// invariant text in row 1 (null gives ""). Its caller asks for the top object (path "")
        /// and looks for key in row 0 itself, so every member is returned. Text that is not a JSON
        /// object gives null.
        /// </summary>
        internal object[,] JsonDecode(string json, string path, string key)
        {
            object decoded;
            try
            {
                decoded = new JavaScriptSerializer().DeserializeObject(json);
            }
            catch (ArgumentException)
            {
                return null;
            }
            Dictionary<string, object> members = decoded as Dictionary<string, object>;
            if (members == null)
            {
                return null;
            }
            object[,] result = new object[2, members.Count];
            int index = 0;
            foreach (KeyValuePair<string, object> member in members)
            {
                result[0, index] = member.Key;
                result[1, index] = Convert.ToString(member.Value, CultureInfo.InvariantCulture);
                index++;
            }
            return result;
        }
    }

    /// <summary>
    /// The context that a brabeBex instance keeps for its session.
    /// </summary>
    internal class SessionState : ConnectorContext
    {
    }
}
