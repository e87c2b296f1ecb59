/*
 * Text box that commits the filter on Enter or Tab: the trimmed text is stored as FilterString and
 * passed to the filterChanged delegate, which callers assign directly.
 */
namespace Autodesk.ADT.AecDtlDbUI.Controls
{
    using System.Windows.Forms;
    using System;

    internal class FilterTextBox : TextBox
    {
        string filterString = string.Empty;
        /// <summary>
        /// Called with the new filter text; when it is null, only the stored string changes.
        /// </summary>
        public FilterChanged filterChanged;

        public FilterTextBox()
            : base()
        {
        }

        public string FilterString
        {
            get { return filterString; }
            set { filterString = value; }
        }

        public void Reset()
        {
            Text = string.Empty;
            ResetFilterString();
            Enabled = true;
        }

        /// <summary>
        /// Takes the current trimmed text as the filter without raising filterChanged.
        /// </summary>
        public string ResetFilterString()
        {
            string text = this.Text.ToString().Trim();
            filterString = text;
            return filterString;
        }

        /// <summary>
        /// Tab with unchanged text moves focus as usual. Otherwise Enter or Tab commits and returns
        /// true, consuming the key, unless both the text and the old filter are empty. Example: old
        /// filter 'door' and text ' door ': Tab just moves focus, while Enter raises filterChanged
        /// with 'door' again.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter || keyData == Keys.Tab)
            {
                string text = this.Text.ToString().Trim();

                if (keyData == Keys.Tab && text.Equals(filterString))
                    return base.ProcessDialogKey(keyData);

                if (text.Length > 0 || filterString.Length > 0)
                {
                    filterString = text;

                    //Filter by tags goes here
                    if (filterChanged != null)
                        filterChanged(filterString);

                    return true;
                }
            }

            return base.ProcessDialogKey(keyData);
        }
    }
}
