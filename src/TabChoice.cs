using System.Collections.Generic;
using System.Windows.Forms;

namespace brabeBex
{
    /// <summary>
    /// Ties one option button to the tab page it stands for and the query parameters that choice
    /// uses. Nothing here checks that the three belong together.
    /// </summary>
    internal class TabChoice
    {
        private RadioButton radioOption;
        private TabPage page;
        private List<QueryParameter> parameters;
        internal RadioButton RadioOption
        {
            get { return radioOption; }
            set { radioOption = value; }
        }

        internal TabPage Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// Gets or sets the query parameters.
        /// </summary>
        /// <value>The query parameters.</value>
        internal List<QueryParameter> Parameters
        {
            // This stays null until it is set, because the parameterless constructor assigns
            // nothing.
            get { return parameters; }
            set { parameters = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabChoice"/> class.
        /// </summary>
        internal TabChoice()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabChoice"/> class.
        /// </summary>
        /// <param name="radioButton">The radio button.</param>
        /// <param name="tab">The tab page.</param>
        /// <param name="parameters">The query parameters.</param>
        internal TabChoice(RadioButton radioButton, TabPage tab, List<QueryParameter> parameters)
        {
            this.RadioOption = radioButton;
            this.Page = tab;
            // This stores the caller's list itself, not a copy, so later changes to that list show
            // through Parameters.
            this.Parameters = parameters;
        }
    }
}
