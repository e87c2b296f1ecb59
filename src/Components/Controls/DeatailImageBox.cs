using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib.Components.DBAccess;

namespace Autodesk.ADT.AecDtlDbUI.Components.Controls
{
    /// <summary>
    /// Shows the image of the database (group 0), of the selected group or component, or of the
    /// selected size row; the host's IDetailObjectImagePath tells where each image is.
    /// </summary>
    internal class DeatailImageBox : PictureBox
    {
        private string dataBasePath;

        public DeatailImageBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public IDetailObjectImagePath DetailObjectImagePath { get; set; }

        public void OnDataBaseChanged(string newDataBase)
        {
            dataBasePath = newDataBase;
            ShowImage(null);
        }

        public void OnGroupSelected(int groupID) => DisplayGroupImage(groupID);

        public void OnComponentSelected(int componentID) => DisplayComponentImage(componentID);

        public void OnSizeRowSelected(int componentID, int rowID)
        {
            bool thumbnail = false;
            ShowImage(db => rowID < 0 ? DetailObjectImagePath.GetComponentImagePath(db, componentID)
                : DetailObjectImagePath.GetImagePath(db, componentID, rowID, Width, Height, ref thumbnail));
        }

        public void DisplayGroupImage(int groupID)
        {
            ShowImage(db => groupID == 0 ? DetailObjectImagePath.GetDbImagePath(db) : DetailObjectImagePath.GetGroupImagePath(db, groupID));
        }

        public void DisplayComponentImage(int componentID)
        {
            ShowImage(db => DetailObjectImagePath.GetComponentImagePath(db, componentID));
        }

        /// <summary> Shows the image whose path the host gives, or nothing when there is none. </summary>
        private void ShowImage(System.Func<ComponentDbManager, string> imagePath)
        {
            Image old = Image;
            Image = null;
            old?.Dispose();
            if (imagePath == null || DetailObjectImagePath == null)
                return;
            ComponentDbManager db = new ComponentDbManager(dataBasePath);
            if (db.EstablishConnection() == null)
                return;
            string path;
            try
            {
                path = imagePath(db);
            }
            finally
            {
                db.Disconnect();
            }
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                using (Image image = Image.FromFile(path))
                    Image = new Bitmap(image);
            }
        }
    }
}
