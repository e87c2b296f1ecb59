// Stand-in for the host's UI helper namespace Autodesk.Internal.Windows (outside code, not shipped
// here): a tooltip whose text shows as a real Windows Forms tooltip.
using System.Windows.Forms;

namespace Autodesk.Internal.Windows
{
    public class ToolTip
    {
        protected readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();

        public int FadeInTime { get => tip.InitialDelay; set => tip.InitialDelay = value; }

        public int FadeoutTime { get => tip.AutoPopDelay; set => tip.AutoPopDelay = value; }

        public double MaxWidth { get; set; }

        public bool SnapsToDevicePixels { get; set; }
    }

    public class ControlToolTip : ToolTip
    {
        public void SetToolTip(Control control, string text) => tip.SetToolTip(control, text);

        public void RemoveToolTip(Control control) => tip.SetToolTip(control, null);
    }
}
