using System.Windows.Forms;

namespace brabeBex
{
    /// <summary>
    /// This holds one named query parameter. Value and Hint are untyped, so readers must cast them
    /// back to the type that was stored.
    /// </summary>
    internal class QueryParameter
    {
        private string name;
        private object value;
        private object hint;
        internal string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        internal object Value
        {
            get { return this.value; }
            // this.value is the field, and the bare value is the setter's argument.
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the hint.
        /// </summary>
        /// <value>The hint.</value>
        internal object Hint
        {
            get { return hint; }
            set { hint = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryParameter"/> class.
        /// </summary>
        internal QueryParameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryParameter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="hint">The hint.</param>
        internal QueryParameter(string name, object value, object hint)
        {
            this.Name = name;
            // Because C# is case-sensitive, Value and Hint here are the properties, and the
            // lower-case names are the parameters.
            Value = value;
            Hint = hint;
        }
    }
}
