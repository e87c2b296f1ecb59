/*
 * Creates a new keynote editor window and returns it only as a plain Form, so callers never handle
 * KeynoteEditorForm directly.
 */
using System.Timers;

namespace Autodesk.ADT.AecDtlDbUI.Keynotes.Forms
{
    /// <summary>
    /// Summary description for AecKeynoteEditorForm.
    /// </summary>
    public class AecKeynoteEditorForm
    {
        public static System.Windows.Forms.Form CreateForm()
        {
            KeynoteEditorForm keynoteEditorForm = new KeynoteEditorForm();
            return keynoteEditorForm;
        }
    }
}
