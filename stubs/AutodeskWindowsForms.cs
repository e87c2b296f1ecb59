// Stand-in for the host's UI helper namespace Autodesk.Windows.Forms (outside code, not shipped here):
// the autoscaling extensions the dialogs call. Image lists scale with their form's font; the
// container scaling hook has nothing more to do under plain Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Windows.Forms
{
    public static class AutoScaleExtensions
    {
        /// <summary> Scales the image list's image size with the form's font scaling when the form loads. </summary>
        public static void EnableAutoScale(this ImageList imageList, Form form)
        {
            form.Load += (sender, e) =>
            {
                SizeF dimensions = form.CurrentAutoScaleDimensions;
                SizeF designed = form.AutoScaleDimensions;
                if (designed.Width <= 0 || designed.Height <= 0 || dimensions == designed)
                    return;
                float factor = dimensions.Height / designed.Height;
                Size size = imageList.ImageSize;
                if (factor > 1 && imageList.Images.Count == 0)
                    imageList.ImageSize = new Size((int)(size.Width * factor), (int)(size.Height * factor));
            };
        }

        /// <summary> Called after a container scaled its controls; the plain controls need nothing more. </summary>
        public static void OnScaleControl(this ContainerControl control, SizeF factor)
        {
        }
    }
}
