/*
 * Builds filter and condition text from the string or List<string> values held in _variables. The
 * Append*Filters methods write into a list of StringBuilder segments: element i of a list value
 * goes into segment i, and a single string always goes into segment 0. Entries inside one segment
 * are joined with ";". MergeSegments then tags each segment with an operation name,
 * WrapSegmentsInBraces and AppendSegmentGroup turn the segments into a named bracketed group, and
 * the last three methods append single key/value clauses to one StringBuilder. Every method
 * changes the builder or list it is given and returns that same object, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Resources;

namespace brabeBex
{
  public partial class brabeBex
  {
    /// <summary>
    /// Adds a BOOLEAN accessor only for values equal to "True" or "true". Any other text is
    /// skipped, including other casings such as "TRUE". The type test uses exact GetType equality,
    /// so a value stored as any other type adds nothing.
    /// </summary>
    private List<StringBuilder> AppendTextFilters(List<StringBuilder> result, string key)
    {
      if (this._variables.ContainsKey(key))
      {
        if (this._variables[key].GetType() == typeof(List<string>))
        {
          List<string> v = (List<string>)this._variables[key];

          // Trace with v = ["true","no","True"] and an empty result: i=0 adds segment 0, i=1 is
          // skipped, and at i=2 result.Count is 1, so the entry is added as segment 1, not 2.
          // Skipped rows therefore shift later entries down when result is shorter than v.
          for (int i = 0; i < v.Count; i++)
          {
            if (v[i] == "True" || v[i] == "true")
            {
              if (i < result.Count)
              {
                // The ";" goes in only when the segment already has text, so an empty segment
                // never starts with a separator.
                if (result[i].Length > 0)
                  result[i].Append(";");
                result[i].Append("OperationAccessor=").Append(key).Append(":BOOLEAN:").Append(v[i]);
              }
              else
              {
                result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":BOOLEAN:").Append(v[i]));
              }
            }
          }
        }
        else if (this._variables[key].GetType() == typeof(string))
        {
          string v = (string)this._variables[key];

          // A single string always targets segment 0, whatever number of segments already exist.
          if (v == "True" || v == "true")
          {
            if (0 < result.Count)
            {
              if (result[0].Length > 0)
                result[0].Append(";");
              result[0].Append("OperationAccessor=").Append(key).Append(":BOOLEAN:").Append(v);
            }
            else
            {
              result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":BOOLEAN:").Append(v));
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Same row-to-segment rule as AppendTextFilters, but a row is kept only when it parses as a
    /// double. The parsed number is written, not the original text.
    /// </summary>
    private List<StringBuilder> AppendDecimalFilters(List<StringBuilder> result, string key)
    {

      if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(List<string>))
      {
        List<string> v = (List<string>)this._variables[key];

        for (int i = 0; i < v.Count; i++)
        {
          double temp = 0;
          // TryParse without a format provider uses the current culture, so "1,5" and "1.5" can
          // parse differently depending on the machine's settings.
          bool parsed = double.TryParse(v[i], out temp);
          if (parsed)
          {
            if (i < result.Count)
            {
              if (result[i].Length > 0)
                result[i].Append(";");
              // Appending the double formats it with the current culture again. For example "2.50"
              // is written as "FLOAT:2.5".
              result[i].Append("OperationAccessor=").Append(key).Append(":FLOAT:").Append(temp);
            }
            else
            {
              result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":FLOAT:").Append(temp));
            }
          }
        }
      }
      else if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(string))
      {
        string v = (string)this._variables[key];
        double temp = 0;
        bool parsed = double.TryParse(v, out temp);
        if (parsed)
        {
          if (0 < result.Count)
          {
            if (result[0].Length > 0)
              result[0].Append(";");
            result[0].Append("OperationAccessor=").Append(key).Append(":FLOAT:").Append(temp);
          }
          else
          {
            result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":FLOAT:").Append(temp));
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Same as AppendDecimalFilters but for int.TryParse, so "007" is written as "INT:7". Text such
    /// as "1.5", or a number outside the Int32 range, fails to parse and its row is skipped.
    /// </summary>
    private List<StringBuilder> AppendIntegerFilters(List<StringBuilder> result, string key)
    {

      if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(List<string>))
      {
        List<string> v = (List<string>)this._variables[key];

        for (int i = 0; i < v.Count; i++)
        {
          int temp = 0;
          bool parsed = int.TryParse(v[i], out temp);
          if (parsed)
          {
            if (i < result.Count)
            {
              if (result[i].Length > 0)
                result[i].Append(";");
              result[i].Append("OperationAccessor=").Append(key).Append(":INT:").Append(temp);
            }
            else
            {
              result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":INT:").Append(temp));
            }
          }
        }
      }
      else if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(string))
      {
        string v = (string)this._variables[key];
        int temp = 0;
        bool parsed = int.TryParse(v, out temp);
        if (parsed)
        {
          if (0 < result.Count)
          {
            if (result[0].Length > 0)
              result[0].Append(";");
            result[0].Append("OperationAccessor=").Append(key).Append(":INT:").Append(temp);
          }
          else
          {
            result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":INT:").Append(temp));
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Unlike the typed variants, there is no parse or value test, so every row is added, empty
    /// strings included. Each value is wrapped in single quotes after ":DEFAULT:". For example key
    /// K with value abc gives "OperationAccessor=K:DEFAULT:'abc'".
    /// </summary>
    private List<StringBuilder> AppendValueFilters(List<StringBuilder> result, string key)
    {
      if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(List<string>))
      {
        List<string> v = (List<string>)this._variables[key];

        for (int i = 0; i < v.Count; i++)
        {
          if (i < result.Count)
          {
            if (result[i].Length > 0)
              result[i].Append(";");
            result[i].Append("OperationAccessor=").Append(key).Append(":DEFAULT:'").Append(v[i]).Append("'");
          }
          else
          {
            result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":DEFAULT:'").Append(v[i]).Append("'"));
          }
        }
      }
      else if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(string))
      {
        string v = (string)this._variables[key];
        if (0 < result.Count)
        {
          if (result[0].Length > 0)
            result[0].Append(";");
          result[0].Append("OperationAccessor=").Append(key).Append(":DEFAULT:'").Append(v).Append("'");
        }
        else
        {
          result.Add(new StringBuilder("OperationAccessor=").Append(key).Append(":DEFAULT:'").Append(v).Append("'"));
        }
      }
      return result;
    }

    /// <summary>
    /// Both settings must have the same type, either both lists or both strings. A mixed pair emits
    /// nothing. Rows where either the name or the value is empty or missing are skipped. For name
    /// X and value 1 the entry is "Custom:X='1'".
    /// </summary>
    private List<StringBuilder> AppendRangeFilters(List<StringBuilder> result, string custom, string value)
    {
      if (this._variables.ContainsKey(custom) && this._variables[custom].GetType() == typeof(List<string>) && this._variables.ContainsKey(value) && this._variables[value].GetType() == typeof(List<string>))
      {
        List<string> c = (List<string>)this._variables[custom];
        List<string> v = (List<string>)this._variables[value];

        // The loop runs over the names list. A values list that is shorter only skips the missing
        // rows, and extra values beyond the names count are ignored.
        for (int i = 0; i < c.Count; i++)
        {
          if (!string.IsNullOrEmpty(c[i]) && i < v.Count && !string.IsNullOrEmpty(v[i]))
          {
            if (i < result.Count)
            {
              if (result[i].Length > 0)
                result[i].Append(";");
              result[i].Append("Custom:").Append(c[i]).Append("='").Append(v[i]).Append("'");
            }
            else
            {
              result.Add(new StringBuilder("Custom:").Append(c[i]).Append("='").Append(v[i]).Append("'"));
            }
          }
        }
      }
      else if (this._variables.ContainsKey(custom) && this._variables[custom].GetType() == typeof(string) && this._variables.ContainsKey(value) && this._variables[value].GetType() == typeof(string))
      {
        string c = (string)this._variables[custom];
        string v = (string)this._variables[value];
        if (!string.IsNullOrEmpty(c) && !string.IsNullOrEmpty(v))
        {
          if (0 < result.Count)
          {
            if (result[0].Length > 0)
              result[0].Append(";");
            result[0].Append("Custom:").Append(c).Append("='").Append(v).Append("'");
          }
          else
          {
            result.Add(new StringBuilder("Custom:").Append(c).Append("='").Append(v).Append("'"));
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Attaches one operation's entries to the combined segments, matching them by index. Where
    /// specific[i] has text, it is appended as "OperationClass:" + operation + ";" + entries,
    /// followed by a resource-string suffix. Empty entries in specific leave the matching segment
    /// unchanged.
    /// </summary>
    private List<StringBuilder> MergeSegments(List<StringBuilder> result, string operation, List<StringBuilder> specific)
    {
      for (int i = 0; i < result.Count; i++)
      {
        if (i < specific.Count && specific[i].Length > 0)
        {
          // A segment that already holds another operation gets a "|" separator first, so several
          // operations can share one segment.
          if (result[i].Length > 0)
          {
            result[i].Append("|OperationClass:").Append(operation).Append(";").Append(specific[i]).Append(ResourceStrings.eHJNYN113(2328));
          }
          else
          {
            result[i].Append("OperationClass:").Append(operation).Append(";").Append(specific[i]).Append(ResourceStrings.eHJNYN113(2350));
          }
        }
      }

      // Any entries beyond the current segment count are added as new segments. Empty ones are
      // skipped, so later entries move to lower indexes, as in the filter methods.
      if (specific.Count > result.Count)
      {
        for (int i = result.Count; i < specific.Count; i++)
        {
          if (specific[i].Length > 0)
          {
            StringBuilder temp = new StringBuilder();
            temp.Append("OperationClass:").Append(operation).Append(";").Append(specific[i]).Append(ResourceStrings.eHJNYN113(2372));
            result.Add(temp);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Puts "{" at the start and "}" at the end of each segment that has text. Empty segments stay
    /// empty and get no braces.
    /// </summary>
    private List<StringBuilder> WrapSegmentsInBraces(List<StringBuilder> result)
    {
      for (int i = 0; i < result.Count; i++)
      {
        if (result[i].Length > 0)
          result[i].Insert(0, '{').Append('}');
      }
      return result;
    }

    /// <summary>
    /// Writes "'name':[" and then each value in its own braces, separated by commas, and closes
    /// with "]". A comma comes first when result already has text. For name x and values a and b
    /// the output is 'x':[{a},{b}]. Empty values still give "{}".
    /// </summary>
    private StringBuilder AppendSegmentGroup(StringBuilder result, string name, List<StringBuilder> values)
    {
      if (result.Length > 0)
        result.Append(',');
      result.Append("'").Append(name).Append("':[");
      for (int i = 0; i < values.Count; i++)
      {
        if (i > 0)
          result.Append(',');
        result.Append('{').Append(values[i]).Append('}');
      }
      result.Append("]");
      return result;
    }

    /// <summary>
    /// Appends a clause only when the value equals one of two resource strings. The clause is a
    /// resource prefix, the key, a resource separator and then the value, with a comma first if
    /// result is non-empty.
    /// </summary>
    private StringBuilder AppendAssignmentClause(StringBuilder result, string key)
    {
      if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(string))
      {
        string v = (string)this._variables[key];

        if (v == ResourceStrings.eHJNYN113(2400) || v == ResourceStrings.eHJNYN113(2412))
        {
          if (result.Length > 0)
            result.Append(',');
          result.Append(ResourceStrings.eHJNYN113(2426)).Append(key).Append(ResourceStrings.eHJNYN113(2432)).Append(v);
        }
      }
      else if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(List<string>))
      {
        // For a list value, only the first element is read and compared. Any other elements are
        // ignored.
        string v = ((List<string>)this._variables[key])[0];

        if (v == ResourceStrings.eHJNYN113(2440) || v == ResourceStrings.eHJNYN113(2452))
        {
          if (result.Length > 0)
            result.Append(',');
          result.Append(ResourceStrings.eHJNYN113(2466)).Append(key).Append(ResourceStrings.eHJNYN113(2472)).Append(v);
        }
      }
      return result;
    }

    /// <summary>
    /// Checks for a string value before a list value, and for a list reads only its first element.
    /// The value must parse as a double under the current culture. The separator written before a
    /// later clause is a resource string, not the comma used by AppendAssignmentClause.
    /// </summary>
    private StringBuilder AppendDecimalCondition(StringBuilder result, string key)
    {
      if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(string))
      {
        string v = (string)this._variables[key];
        double temp = 0;
        bool parsed = double.TryParse(v, out temp);
        if (parsed)
        {
          if (result.Length > 0)
            result.Append(ResourceStrings.eHJNYN113(2480));
          result.Append(ResourceStrings.eHJNYN113(2486)).Append(key).Append(ResourceStrings.eHJNYN113(2492)).Append(temp);
        }
      }
      else if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(List<string>))
      {
        string v = ((List<string>)this._variables[key])[0];
        double temp = 0;
        bool parsed = double.TryParse(v, out temp);
        if (parsed)
        {
          if (result.Length > 0)
            result.Append(ResourceStrings.eHJNYN113(2500));
          result.Append(ResourceStrings.eHJNYN113(2506)).Append(key).Append(ResourceStrings.eHJNYN113(2512)).Append(temp);
        }
      }
      return result;
    }

    /// <summary>
    /// Works like AppendDecimalCondition, but the value must parse as an int. The parsed integer is
    /// written, so leading zeros and surrounding sign formatting are normalised.
    /// </summary>
    private StringBuilder AppendIntegerCondition(StringBuilder result, string key)
    {
      if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(string))
      {
        string v = (string)this._variables[key];
        int temp = 0;
        bool parsed = int.TryParse(v, out temp);
        if (parsed)
        {
          if (result.Length > 0)
            result.Append(ResourceStrings.eHJNYN113(2520));
          result.Append(ResourceStrings.eHJNYN113(2526)).Append(key).Append(ResourceStrings.eHJNYN113(2532)).Append(temp);
        }
      }
      else if (this._variables.ContainsKey(key) && this._variables[key].GetType() == typeof(List<string>))
      {
        string v = ((List<string>)this._variables[key])[0];
        int temp = 0;
        bool parsed = int.TryParse(v, out temp);
        if (parsed)
        {
          if (result.Length > 0)
            result.Append(ResourceStrings.eHJNYN113(2540));
          result.Append(ResourceStrings.eHJNYN113(2546)).Append(key).Append(ResourceStrings.eHJNYN113(2552)).Append(temp);
        }
      }
      return result;
    }
  }
}
