using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    /// <summary>
    /// The picture of a group or database. A click picks an image file; one from elsewhere is copied
    /// into ImageDirectory, then shown and reported through newImageSelected.
    /// </summary>
    internal class GroupImageControl : PictureBox
    {
        public event NewImageSelectedEventHandler newImageSelected;

        public GroupImageControl()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public string ImageDirectory { get; set; } = string.Empty;

        public void SetImage(string imagePath)
        {
            Image old = Image;
            using (Image image = Image.FromFile(imagePath))
                Image = new Bitmap(image);
            old?.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|*.*|*.*";
                if (!string.IsNullOrEmpty(ImageDirectory) && Directory.Exists(ImageDirectory))
                    dialog.InitialDirectory = ImageDirectory;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    SelectImage(dialog.FileName);
            }
        }

        public void SelectImage(string imagePath)
        {
            string storedPath = imagePath;
            if (!string.IsNullOrEmpty(ImageDirectory))
            {
                Directory.CreateDirectory(ImageDirectory);
                storedPath = Path.Combine(ImageDirectory, Path.GetFileName(imagePath));
                if (!string.Equals(Path.GetFullPath(storedPath), Path.GetFullPath(imagePath), StringComparison.OrdinalIgnoreCase))
                    File.Copy(imagePath, storedPath, true);
            }
            SetImage(storedPath);
            newImageSelected?.Invoke(storedPath);
        }
    }
}
