namespace Autodesk.ADT.AecDtlDbUI.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    // A button used to toggle filtering "on/off"
    // Toggled "on" means that nodes that don't match the filter won't be visible ("filtered" out)
    internal class ToggleButton : DtlButton
    {
        bool toggleOn = false;

        public ToggleButton()
            : base()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image == null)
            {
                base.OnPaint(e);
                return;
            }

            Graphics g = e.Graphics;

            PushButtonState state = PushButtonState.Normal;

            // PushButtonState is not a set of flags: a disabled button is drawn disabled, toggled
            // on or not.
            if (!Enabled)
            {
                state = PushButtonState.Disabled;
            }
            else if (toggleOn)
            {
                state = PushButtonState.Pressed;
            }

            // Untoggled and enabled: the base button drawing is used unchanged.
            if (state == PushButtonState.Normal)
            {
                base.OnPaint(e);
                return;
            }

            Rectangle rect = new(0, 0, Width, Height);
            ButtonRenderer.DrawButton(g, rect, true, state);

            // The image is centred; for an image larger than the button the offsets go negative
            // and it is clipped.
            if (Enabled)
                g.DrawImage(Image,
                        ((Width - Image.Width) / 2),
                        ((Height - Image.Height) / 2),
                        Image.Width,
                        Image.Height);
            else
                ControlPaint.DrawImageDisabled(g,
                        Image,
                        ((Width - Image.Width) / 2),
                        ((Height - Image.Height) / 2),
                        BackColor);
        }

        public bool ToggleOn
        {
            get { return toggleOn; }
            // Repaints at once and refreshes the tooltip so both match the new state.
            set { toggleOn = value; Refresh(); ResetToolTip(); }
        }

        public bool Toggle()
        {
            ToggleOn = !ToggleOn;
            return toggleOn;
        }
    }
}
