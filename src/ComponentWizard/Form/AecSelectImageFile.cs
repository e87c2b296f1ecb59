/*
 * Wraps a SelectImageFile dialog built from a directory root and a name, forwarding ShowDialog to
 * it and exposing its selected file name and the form itself.
 */
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form
{
    public class AecSelectImageFile
    {
        private readonly SelectImageFile form;

        /// <summary>
        /// Hidden so no wrapper can exist without a form behind it.
        /// </summary>
        private AecSelectImageFile() {}

        public AecSelectImageFile(string directoryRoot, string name)
        {
            this.form = new SelectImageFile(directoryRoot, name);
        }

        public DialogResult ShowDialog()
        {
            return this.form.ShowDialog();
        }

        public string SelectedFileName => this.form.SelectedFileName;

        public System.Windows.Forms.Form DialogForm => this.form;
    }
}
