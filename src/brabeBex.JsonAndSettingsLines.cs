using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace brabeBex
{
    public partial class brabeBex
    {
        StringBuilder AppendKeyedVariable(StringBuilder resultbuilder, string key)
        {
            string run = string.Empty;
            if (!_variables.ContainsKey(key))
                return resultbuilder;
            // Types are matched exactly, so any other stored type appends nothing and the builder
            // comes back unchanged.
            if (_variables[key].GetType() == typeof(string))
            {
                // A comma is added only when the builder already holds text, so the builder must
                // start empty or hold earlier fragments. With key "bid" and value "5" this writes
                // {"name":"bid","value":"5"}.
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":").Append("\"").Append((string)_variables[key]).Append("\"}");
            }
            else if (_variables[key].GetType() == typeof(List<string>))
            {
                // Only the first list item is used. An empty list throws
                // ArgumentOutOfRangeException.
                run = ((List<string>)_variables[key])[0];
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":").Append("\"").Append(run).Append("\"}");
            }
            return resultbuilder;
        }

        StringBuilder AppendOptionalVariable(StringBuilder resultbuilder, string key)
        {
            string run = string.Empty;
            if (!_variables.ContainsKey(key))
                return resultbuilder;
            if (_variables[key].GetType() == typeof(string))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                // This writes the key itself as the property, for example {"bid":"5"}, unlike the
                // name/value pairs of AppendKeyedVariable.
                resultbuilder.Append("{").Append("\"").Append(key).Append("\":\"").Append((string)_variables[key]).Append("\"").Append("}");
            }
            else if (_variables[key].GetType() == typeof(List<string>))
            {
                run = ((List<string>)_variables[key])[0];
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{").Append("\"").Append(key).Append("\":\"").Append(run).Append("\"").Append("}");
            }
            return resultbuilder;
        }

        StringBuilder AppendTwoVariables(StringBuilder resultbuilder, string str_namearray, string str_valuearray)
        {
            string run = null;
            string tmp = null;
            if (_variables.ContainsKey(str_namearray))
            {
                if (_variables[str_namearray].GetType() == typeof(string))
                    run = (string)_variables[str_namearray];
                else if (_variables[str_namearray].GetType() == typeof(List<string>))
                    run = ((List<string>)_variables[str_namearray])[0];
            }
            if (_variables.ContainsKey(str_valuearray))
            {
                if (_variables[str_valuearray].GetType() == typeof(string))
                    tmp = (string)_variables[str_valuearray];
                else if (_variables[str_valuearray].GetType() == typeof(List<string>))
                    tmp = ((List<string>)_variables[str_valuearray])[0];
            }
            // Both halves must be non-empty, or nothing is appended. With "budget" and "10" this
            // writes {"budget":"10"}.
            if (!string.IsNullOrEmpty(run) && !string.IsNullOrEmpty(tmp))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"").Append(run).Append("\":\"").Append(tmp).Append("\"}");
            }
            return resultbuilder;
        }

        StringBuilder AppendVariableList(StringBuilder resultbuilder, string key)
        {
            List<string> runlist;
            StringBuilder tmpbuilder;
            if (!_variables.ContainsKey(key))
                return resultbuilder;
            if (_variables[key].GetType() == typeof(List<string>))
            {
                runlist = (List<string>)_variables[key];
                tmpbuilder = new StringBuilder();
                foreach (string value in runlist)
                {
                    // Null and empty items are dropped. If every item is empty, the fragment is
                    // still written, with "value":[].
                    if (string.IsNullOrEmpty(value))
                        continue;
                    if (tmpbuilder.Length > 0)
                        tmpbuilder.Append(',');
                    tmpbuilder.Append("\"").Append(value).Append("\"");
                }
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":[").Append(tmpbuilder).Append("]}");
            }
            else if (_variables[key].GetType() == typeof(string))
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(key).Append("\",").Append("\"value\":").Append("\"").Append((string)_variables[key]).Append("\"").Append("}");
            }
            return resultbuilder;
        }

        StringBuilder AppendSection(StringBuilder resultbuilder, string arrayname, StringBuilder arrayrsp)
        {
            // An empty section is skipped, so no "array":[] entry is ever written.
            if (arrayrsp.Length > 0)
            {
                if (resultbuilder.Length > 0)
                    resultbuilder.Append(",");
                resultbuilder.Append("{\"name\":\"").Append(arrayname).Append("\",\"array\":[").Append(arrayrsp).Append("]}");
            }
            return resultbuilder;
        }

        StringBuilder AppendBuilder(StringBuilder resultbuilder, StringBuilder arrayrsp)
        {
            resultbuilder.Append(global::Resources.ResourceStrings.eHJNYN113(2856)).Append(arrayrsp).Append(global::Resources.ResourceStrings.eHJNYN113(2862));
            return resultbuilder;
        }

        internal string GetLineValue(string name)
        {
            string result = string.Empty;
            string[] tmparray;
            string tmp;
            int offset;
            // A missing file yields an empty string, not an exception.
            if (!File.Exists(filePath))
                return result;
            tmparray = File.ReadAllLines(filePath);
            for (int tmpint = 0; tmpint < tmparray.Length; tmpint++)
            {
                tmp = tmparray[tmpint];
                offset = 0;
                if (tmp.StartsWith(global::Resources.ResourceStrings.eHJNYN113(2868)))
                    offset = 1;
                // When the line carries the leading marker, the name check is skipped for this one
                // name, so any marked line matches it.
                if ((offset == 1 && name == global::Resources.ResourceStrings.eHJNYN113(2874))
                    || tmp.Substring(offset).StartsWith(name + global::Resources.ResourceStrings.eHJNYN113(2880)))
                {
                    // The loop never breaks, so when several lines match, the last one wins. If
                    // the separator is absent, IndexOf gives -1 and the whole line is passed to
                    // DecryptValue.
                    result = DecryptValue(tmp.Substring(tmp.IndexOf(global::Resources.ResourceStrings.eHJNYN113(2886)) + 1));
                }
            }
            return result;
        }

        internal string ExtractFirstValue()
        {
            string[] tmparray;
            string tmp;
            if (!File.Exists(filePath))
                return "";
            tmparray = File.ReadAllLines(filePath);
            for (int tmpint = 0; tmpint < tmparray.Length; tmpint++)
            {
                tmp = tmparray[tmpint];
                if (tmp.StartsWith(global::Resources.ResourceStrings.eHJNYN113(2892)))
                    return tmp.Substring(1, tmp.IndexOf(global::Resources.ResourceStrings.eHJNYN113(2898)) - 1);
            }
            return "";
        }

        internal List<string> LoadFilteredLines()
        {
            List<string> names = new List<string>();
            string tmpname;
            // A missing file yields an empty list.
            if (System.IO.File.Exists(filePath))
            {
                foreach (string line in System.IO.File.ReadAllLines(filePath))
                {
                    if (line.Contains("name=\"") && !line.Contains(global::Resources.ResourceStrings.eHJNYN113(2910)) && !line.Contains(global::Resources.ResourceStrings.eHJNYN113(2932)) && !line.Contains(global::Resources.ResourceStrings.eHJNYN113(2960)))
                    {
                        // Takes everything before the first =" on the line, so leading whitespace
                        // is kept.
                        tmpname = line.Substring(0, line.IndexOf("=\""));
                        names.Add(tmpname);
                    }
                }
            }
            return names;
        }
    }
}
