/*
 * These helpers read values from _variables, whose entries may be a string, a List<string> or some
 * other object, and turn them into text. The single-value readers return or append one value,
 * taking the first item of a list. The query builders append name=value pairs to a StringBuilder,
 * using "," while the builder holds no comma and "&" once it does. The List<StringBuilder>
 * variants fan out: when there is one builder and the key holds a list of several items, they
 * return one builder per item. None of them writes to _variables; they mutate and return the
 * builder or collection passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Text;

namespace brabeBex
{
    public partial class brabeBex
    {
        #region FUNCTIONS
        /// <summary>
        /// Returns a string as it is, the first item of a list, or ToString() for any other type. A
        /// missing key or an empty list gives "".
        /// </summary>
        private string GetVariableText(string key) //Function than can find single strig parameter
        {
            // The branches compare exact runtime types, so a subclass of List<string> is not
            // treated as a list here and falls to the ToString() branch.
            if (_variables.ContainsKey(key))
            {
                object tmp = _variables[key];
                if (tmp.GetType() == typeof(string))
                {
                    return (string)tmp;
                }
                else if (tmp.GetType() == typeof(List<string>))
                {
                    // DefaultIfEmpty("") makes an empty list yield "" instead of letting First()
                    // throw.
                    return ((List<string>)_variables[key]).DefaultIfEmpty("").First();
                }
                else
                {
                    return tmp.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Mirrors GetVariableText but always yields a list: a string becomes a one-item list,
        /// another object a one-item list of its ToString(), and a missing key an empty list.
        /// </summary>
        private List<string> GetVariableList(string key) //Function than can find parameter
        {
            if (_variables.ContainsKey(key))
            {
                object tmp = _variables[key];
                if (tmp.GetType() == typeof(string))
                {
                    return new List<string> { (string)tmp };
                }
                else if (tmp.GetType() == typeof(List<string>))
                {
                    // This is the stored list instance itself, so a caller that adds to or clears
                    // it changes what _variables holds for the key.
                    return (List<string>)_variables[key];
                }
                else
                {
                    return new List<string> { tmp.ToString() };
                }
            }
            return new List<string>();
        }
        
        private bool HasVariable(string key) //Function than can check if parameter exists
        {
            return _variables.ContainsKey(key);
        }

        private StringBuilder AppendValue(StringBuilder q, string key) //Function than can add value of parameter
        {
            // Unlike GetVariableText, a value that is neither a string nor a List<string> appends
            // nothing, and an empty list appends nothing as well.
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    q.Append((string)_variables[key]);
                }
                else if (_variables[key].GetType() == typeof(List<string>))
                {
                    if (((List<string>)_variables[key]).Count > 0)
                    {
                        q.Append(((List<string>)_variables[key])[0]);
                    }
                }
            }
            return q;
        }


        /// <summary>
        /// Writes the pair under the given name rather than the lookup key; for example name "p",
        /// key "page" holding "2", on a builder holding "q", gives "q,p=2".
        /// </summary>
        private StringBuilder AppendJoined(StringBuilder q, string name, string key) //Function than can add ,key=value pair to signature key
        {
            string separator = ",";
            // The first pair is joined with "," and every later one with "&", judged only by
            // whether a comma is already present; a prefix that already contains a comma therefore
            // makes even the first pair use "&".
            if (q.ToString().Contains(separator))
            {
                separator = "&";
            }
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    q.Append(separator).Append(name);
                    q.Append("=").Append((string)_variables[key]);
                }
                else if (_variables[key].GetType() == typeof(List<string>))
                {
                    if (((List<string>)_variables[key]).Count > 0)
                    {
                        q.Append(separator).Append(name);
                        q.Append("=").Append(((List<string>)_variables[key])[0]);
                    }
                }
            }
            return q;
        }


        /// <summary>
        /// Same as AppendJoined except the lookup key is also the name written; a missing key, an
        /// empty list or any other type leaves the builder unchanged.
        /// </summary>
        private StringBuilder AppendKeyed(StringBuilder q, string key) //Function than can add ,key=value pair to signature key
        {
            string separator = ",";
            if (q.ToString().Contains(separator))
            {
                separator = "&";
            }
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    q.Append(separator).Append(key);
                    q.Append("=").Append((string)_variables[key]);
                }
                else if (_variables[key].GetType() == typeof(List<string>))
                {
                    if (((List<string>)_variables[key]).Count > 0)
                    {
                        q.Append(separator).Append(key);
                        q.Append("=").Append(((List<string>)_variables[key])[0]);
                    }
                }
            }
            return q;
        }

        /// <summary>
        /// Unlike AppendKeyed, a list contributes all its items as one comma-joined value; key
        /// "ids" holding ["1","2"] on "x" gives "x,ids=1,2".
        /// </summary>
        private StringBuilder AppendListItems(StringBuilder q, string key) //Function than can insert multiple parameters if they exist
        {
            string separator = ",";
            if (q.ToString().Contains(separator))
            {
                separator = "&";
            }
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    q.Append(separator).Append(key);
                    q.Append("=").Append((string)_variables[key]);

                }
                else if (_variables[key].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    // The name and "=" are written before the values. Because the joined values
                    // contain commas, any append after this one finds a comma and uses "&".
                    q.Append(separator).Append(key).Append("=");
                    StringBuilder values = new StringBuilder();
                    foreach (string value in (List<string>)_variables[key])
                    {
                        if (values.Length > 0)
                        {
                            values.Append(",");
                        }
                        values.Append(value);
                    }
                    q.Append(values);
                }
            }
            return q;
        }


        /// <summary>
        /// Appends one pair whose value is the values of key and key2 joined by a comma, and only
        /// when both keys exist.
        /// </summary>
        private StringBuilder AppendConditional(StringBuilder q, string name, string key, string key2) //Function than can insert multiple parameters if they exist
        {
            string separator = ",";
            if (q.ToString().Contains(separator))
            {
                separator = "&";
            }
            if (_variables.ContainsKey(key))
            {
                if (_variables.ContainsKey(key2))
                {
                    // Both values must have the same kind: two strings, or two non-empty lists
                    // whose first items are used. A string paired with a list, or any other type,
                    // appends nothing. For example, name "r" with "a" and "b" appends "r=a,b".
                    if (_variables[key].GetType() == typeof(string) && _variables[key2].GetType() == typeof(string))
                    {
                        q.Append(separator).Append(name);
                        q.Append("=").Append((string)_variables[key]);
                        q.Append(",").Append((string)_variables[key2]);
                    }
                    else if (_variables[key].GetType() == typeof(List<string>) && _variables[key2].GetType() == typeof(List<string>))
                    {
                        if (((List<string>)_variables[key]).Count > 0 && ((List<string>)_variables[key2]).Count > 0)
                        {
                            q.Append(separator).Append(name);
                            q.Append("=").Append(((List<string>)_variables[key])[0]);
                            q.Append(",").Append(((List<string>)_variables[key2])[0]);
                        }
                    }
                }
            }
            return q;
        }


        private StringBuilder AppendText(StringBuilder sb, string p) //Function than can add value
        {
            sb.Append(p);
            return sb;
        }

        /// <summary>
        /// Appends the key's value to each builder. A string, or a one-item list, goes onto every
        /// builder; one builder with an n-item list becomes n new builders; otherwise items are
        /// paired with builders by index.
        /// </summary>
        private List<StringBuilder> AppendValueToEach(List<StringBuilder> q, string key) //Function than can insert multiple parameters if they exist
        {
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    for (int x = 0; x < q.Count; x++)
                    {
                        q[x].Append((string)_variables[key]);
                    }
                    return q;
                }
                else if (_variables[key].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    List<string> q2 = (List<string>)_variables[key];
                    // A single-item list is treated like a plain string, so ["v"] appends "v" to
                    // every builder and the count of builders stays the same.
                    if (q2.Count == 1)
                    {
                        for (int x = 0; x < q.Count; x++)
                        {
                            q[x].Append(q2[0]);
                        }
                        return q;
                    }
                    else if (q.Count == 1)
                    {
                        // Each new builder copies the text of q[0] and then adds one item, so
                        // ["a"] with ["1","2"] gives ["a1","a2"]. The input builder is not in the
                        // returned list, so callers must use the returned list.
                        List<StringBuilder> newq = new List<StringBuilder>();
                        for (int x = 0; x < q2.Count; x++)
                        {
                            StringBuilder tempq = new StringBuilder();
                            tempq.Append(q[0]);
                            tempq.Append(q2[x]);
                            newq.Add(tempq);
                        }
                        return newq;
                    }
                    else
                    {
                        // Pairs by index; builders without an item and items without a builder are
                        // left out, so ["a","b","c"] with ["1","2"] gives ["a1","b2","c"].
                        for (int y = 0; y < q2.Count; y++)
                        {
                            if (y < q.Count)
                            {
                                q[y].Append(q2[y]);
                            }
                        }
                        return q;
                    }

                }


            }
            return q;
        }
        /// <summary>
        /// Same dispatch as AppendValueToEach, but appends a separator and key=value pair, choosing
        /// "," or "&amp;" for each builder from that builder's own current text.
        /// </summary>
        private List<StringBuilder> AppendKeyedToEach(List<StringBuilder> q, string key) //Function than can insert multiple parameters if they exist
        {
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    for (int x = 0; x < q.Count; x++)
                    {
                        string separator = ",";
                        if (q[x].ToString().Contains(separator))
                        {
                            separator = "&";
                        }
                        q[x].Append(separator).Append(key);
                        q[x].Append("=").Append((string)_variables[key]);
                    }
                    return q;
                }
                else if (_variables[key].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    List<string> q2 = (List<string>)_variables[key];
                    if (q2.Count == 1)
                    {
                        for (int x = 0; x < q.Count; x++)
                        {
                            string separator = ",";
                            if (q[x].ToString().Contains(separator))
                            {
                                separator = "&";
                            }
                            q[x].Append(separator).Append(key);
                            q[x].Append("=").Append(q2[0]);
                        }
                        return q;
                    }
                    else if (q.Count == 1)
                    {
                        // Fan-out case: ["x"] with key "k" holding ["1","2"] yields two new
                        // builders "x,k=1" and "x,k=2".
                        List<StringBuilder> newq = new List<StringBuilder>();
                        for (int x = 0; x < q2.Count; x++)
                        {
                            string separator = ",";
                            // The separator is chosen from q[0] before copying, so every copy gets
                            // the same separator.
                            if (q[0].ToString().Contains(separator))
                            {
                                separator = "&";
                            }
                            StringBuilder tempq = new StringBuilder();
                            tempq.Append(q[0]);
                            tempq.Append(separator).Append(key);
                            tempq.Append("=").Append(q2[x]);
                            newq.Add(tempq);
                        }
                        return newq;
                    }
                    else
                    {
                        // Builders beyond the list length keep their text unchanged, and list
                        // items beyond the builder count are dropped.
                        for (int x = 0; x < q2.Count; x++)
                        {
                            if (x < q.Count)
                            {
                                string separator = ",";
                                if (q[x].ToString().Contains(separator))
                                {
                                    separator = "&";
                                }
                                q[x].Append(separator).Append(key);
                                q[x].Append("=").Append(q2[x]);
                            }
                        }
                        return q;
                    }

                }


            }
            return q;
        }

        /// <summary>
        /// The builders are changed in place, so the returned list is the same instance that was
        /// passed in.
        /// </summary>
        private List<StringBuilder> AppendTextToAll(List<StringBuilder> q, string p) //Function than can add given string to the end of the given list
        {
            foreach (StringBuilder x in q)
            {
                x.Append(p);
            }
            return q;
        }

        /// <summary>
        /// Adds a string value, or the first item of a non-empty list, under the settings key.
        /// Other types and empty lists are skipped. NameValueCollection.Add on a name that already
        /// exists joins the new value to the old one with a comma.
        /// </summary>
        private NameValueCollection FillNameValues(NameValueCollection nvc, string key)
        {
            // Values are read and added with the settings key as their name; a key missing from
            // _variables adds nothing.
            if (_variables.ContainsKey(key))
            {
                if (_variables[key].GetType() == typeof(string))
                {
                    nvc.Add(key, (string)_variables[key]);
                }
                else if (_variables[key].GetType() == typeof(List<string>) && ((List<string>)_variables[key]).Count > 0)
                {
                    string value = ((List<string>)_variables[key])[0];

                    nvc.Add(key, value);
                }
            }

            return nvc;
        }

        #endregion
    }
}
