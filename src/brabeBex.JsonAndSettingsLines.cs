/*
 * Builds small JSON-shaped fragments from entries in the shared _variables dictionary and reads
 * values out of the lines of the file at filePath. Each Append helper adds at most one object to
 * the caller's StringBuilder, puts a comma first when the builder already holds text, and returns
 * the same builder so that calls can be chained into one comma-separated list. AppendSection and
 * AppendBuilder then wrap such a list. The line readers read the whole file again on every call
 * and give an empty result when the file does not exist.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace brabeBex
{
    public partial class brabeBex
    {
        /// <summary>
        /// Appends {"name":"&lt;key&gt;","value":"&lt;v&gt;"}. The runtime type must be exactly
        /// string or List&lt;string&gt;; any other type adds nothing. For a list only element 0 is
        /// used, and an empty list makes the indexer throw ArgumentOutOfRangeException. Example:
        /// key "k" holding ["x","y"] gives {"name":"k","value":"x"}.
        /// </summary>
        StringBuilder AppendKeyedVariable(StringBuilder resultbuilder, string key)
        {
            string value = string.Empty;
            if (!_variables.ContainsKey(key))
                return resultbuilder;
            if (_variables[key].GetType() == typeof(string))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":").Append("\"").Append((string)_variables[key]).Append("\"}");
            }
            else if (_variables[key].GetType() == typeof(List<string>))
            {
                value = ((List<string>)_variables[key])[0];
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":").Append("\"").Append(value).Append("\"}");
            }
            return resultbuilder;
        }

        /// <summary>
        /// Picks its value the same way as AppendKeyedVariable, but uses the key itself as the
        /// property name. For example, key "k" holding "x" gives {"k":"x"}.
        /// </summary>
        StringBuilder AppendOptionalVariable(StringBuilder resultbuilder, string key)
        {
            string value = string.Empty;
            if (!_variables.ContainsKey(key))
                return resultbuilder;
            if (_variables[key].GetType() == typeof(string))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{").Append("\"").Append(key).Append("\":\"").Append((string)_variables[key]).Append("\"").Append("}");
            }
            else if (_variables[key].GetType() == typeof(List<string>))
            {
                value = ((List<string>)_variables[key])[0];
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{").Append("\"").Append(key).Append("\":\"").Append(value).Append("\"").Append("}");
            }
            return resultbuilder;
        }

        /// <summary>
        /// Resolves a name from one key and a value from another, each as a string or the first
        /// list element. A missing key or an unsupported type leaves null behind. Output is written
        /// only when both are non-empty. Example: nameKey holds "a" and valueKey holds ["b","c"],
        /// giving {"a":"b"}.
        /// </summary>
        StringBuilder AppendTwoVariables(StringBuilder resultbuilder, string nameKey, string valueKey)
        {
            string name = null;
            string value = null;
            if (_variables.ContainsKey(nameKey))
            {
                if (_variables[nameKey].GetType() == typeof(string))
                    name = (string)_variables[nameKey];
                else if (_variables[nameKey].GetType() == typeof(List<string>))
                    name = ((List<string>)_variables[nameKey])[0];
            }
            if (_variables.ContainsKey(valueKey))
            {
                if (_variables[valueKey].GetType() == typeof(string))
                    value = (string)_variables[valueKey];
                else if (_variables[valueKey].GetType() == typeof(List<string>))
                    value = ((List<string>)_variables[valueKey])[0];
            }
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"").Append(name).Append("\":\"").Append(value).Append("\"}");
            }
            return resultbuilder;
        }

        /// <summary>
        /// A list becomes a JSON array of quoted strings; a plain string becomes a single quoted
        /// value. The object is still appended when the list is empty or holds only empty entries,
        /// giving "value":[].
        /// </summary>
        StringBuilder AppendVariableList(StringBuilder resultbuilder, string key)
        {
            List<string> values;
            StringBuilder valuesBuilder;
            if (!_variables.ContainsKey(key))
                return resultbuilder;
            if (_variables[key].GetType() == typeof(List<string>))
            {
                values = (List<string>)_variables[key];
                valuesBuilder = new StringBuilder();
                foreach (string value in values)
                {
                    // Null and empty entries are dropped. For example, ["a","","b"] yields
                    // ["a","b"].
                    if (string.IsNullOrEmpty(value))
                        continue;
                    // valuesBuilder starts empty for each call, so commas fall only between kept
                    // entries.
                    if (valuesBuilder.Length > 0)
                        valuesBuilder.Append(',');
                    valuesBuilder.Append("\"").Append(value).Append("\"");
                }
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":[").Append(valuesBuilder).Append("]}");
            }
            else if (_variables[key].GetType() == typeof(string))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":").Append("\"").Append((string)_variables[key]).Append("\"").Append("}");
            }
            return resultbuilder;
        }

        /// <summary>
        /// An empty arrayrsp appends nothing, so no object with an empty "array" is ever produced
        /// here.
        /// </summary>
        StringBuilder AppendSection(StringBuilder resultbuilder, string arrayname, StringBuilder arrayrsp)
        {
            if (arrayrsp.Length > 0)
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(arrayname).Append("\",\"array\":[").Append(arrayrsp).Append("]}");
            }
            return resultbuilder;
        }

        /// <summary>
        /// Unlike the other helpers, this adds no comma and does not check for empty input. It
        /// always wraps arrayrsp between the two resource strings.
        /// </summary>
        StringBuilder AppendBuilder(StringBuilder resultbuilder, StringBuilder arrayrsp)
        {
            resultbuilder.Append(global::Resources.ResourceStrings.eHJNYN113(2856)).Append(arrayrsp).Append(global::Resources.ResourceStrings.eHJNYN113(2862));
            return resultbuilder;
        }

        /// <summary>
        /// Returns the DecryptValue result for a matching line, or an empty string when the file is
        /// absent or no line matches.
        /// </summary>
        internal string GetLineValue(string name)
        {
            string result = string.Empty;
            string[] lines;
            string line;
            int offset;
            if (!File.Exists(filePath))
                return result;
            lines = File.ReadAllLines(filePath);
            for (int i = 0; i < lines.Length; i++)
            {
                line = lines[i];
                // offset is reset for each line. A line that starts with the resource prefix has
                // that first character skipped before name matching.
                offset = 0;
                if (line.StartsWith(global::Resources.ResourceStrings.eHJNYN113(2868)))
                    offset = 1;
                // When the prefix is present and name equals the second resource string, the line
                // matches whatever follows the prefix. Otherwise the text after the offset must
                // begin with name plus the separator string.
                if ((offset == 1 && name == global::Resources.ResourceStrings.eHJNYN113(2874))
                    || line.Substring(offset).StartsWith(name + global::Resources.ResourceStrings.eHJNYN113(2880)))
                {
                    // The loop never breaks, so when several lines match, the last one wins. If
                    // the separator is absent, IndexOf gives -1 and the whole line is passed to
                    // DecryptValue.
                    result = DecryptValue(line.Substring(line.IndexOf(global::Resources.ResourceStrings.eHJNYN113(2886)) + 1));
                }
            }
            return result;
        }

        /// <summary>
        /// Only the first line that begins with the marker is used. The result runs from its second
        /// character up to just before the first occurrence of the other resource string. If that
        /// string is absent, IndexOf gives -1 and Substring receives a negative length, which
        /// throws.
        /// </summary>
        internal string ExtractFirstValue()
        {
            string[] lines;
            string line;
            if (!File.Exists(filePath))
                return "";
            lines = File.ReadAllLines(filePath);
            for (int i = 0; i < lines.Length; i++)
            {
                line = lines[i];
                if (line.StartsWith(global::Resources.ResourceStrings.eHJNYN113(2892)))
                    return line.Substring(1, line.IndexOf(global::Resources.ResourceStrings.eHJNYN113(2898)) - 1);
            }
            return "";
        }

        /// <summary>
        /// Keeps lines that contain name=" and none of the three excluded resource strings, in file
        /// order and with duplicates.
        /// </summary>
        internal List<string> LoadFilteredLines()
        {
            List<string> names = new List<string>();
            string name;
            if (System.IO.File.Exists(filePath))
            {
                foreach (string line in System.IO.File.ReadAllLines(filePath))
                {
                    if (line.Contains("name=\"") && !line.Contains(global::Resources.ResourceStrings.eHJNYN113(2910)) && !line.Contains(global::Resources.ResourceStrings.eHJNYN113(2932)) && !line.Contains(global::Resources.ResourceStrings.eHJNYN113(2960)))
                    {
                        // IndexOf is certain to find =" here because the line contains name=". The
                        // kept text is everything before the first =", leading whitespace
                        // included. For example, `a name="b"` yields `a name`.
                        name = line.Substring(0, line.IndexOf("=\""));
                        names.Add(name);
                    }
                }
            }
            return names;
        }
    }
}
