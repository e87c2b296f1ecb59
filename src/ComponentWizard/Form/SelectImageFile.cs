using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbLib;
using Autodesk.ADT.AecDtlDbUI.Components.Forms;
using Autodesk.ADT.AecDtlDbUI.Controls;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form
{
  public partial class SelectImageFile : DtlComponentDialogBase
  {
    #region attributes

    /// <summary>
    /// Holds the constructor's name until OK or a double-click replaces it, so a cancelled dialog
    /// still reports that name.
    /// </summary>
    private string fileName = string.Empty;
    private readonly string imageDirectoryPath;

    #endregion
    /// <summary>
    /// This constructor is required for designer support.
    /// </summary>
    public SelectImageFile()
    {
      InitializeComponent();
    }

    /// <summary>
    ///  This constructor is required to create SelectImageFile object that displays all image types from the specified directory only. 
    ///  This will not allow user to browse the drive for other image types.
    /// </summary>
    /// <param name="directoryRoot">Is the directory from where images are displayed to the user.</param>
    /// <param name="name">Name of the file to be selected when the form is loaded.</param>
    public SelectImageFile(string directoryRoot, string name) : base(false)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Initially OK button is disabled. As List Box is being populated on the form load 
      // OK button is enabled there.
      this.buttonOK.Enabled = false;

      // Set the path of the directory from where user image to be selected from
      imageDirectoryPath = directoryRoot;

      // This is the currently selected file to be highlighted when form loads
      fileName = name;
    }

    public string SelectedFileName
    {
      get { return fileName; }
    }

    protected override void OnLoad(EventArgs e)
    {
      //Always Call the base First.
      base.OnLoad(e);

      //Populate the List Box
      PopulateListBoxControl();

      if (this.listBoxFileNames.Items.Count == 0)
      {
        // No images files found
        this.buttonOK.Enabled = false;
        return;
      }

      // Something is there to select. So Ok button should be enabled
      this.buttonOK.Enabled = true;

      // Highlight and fire selected index changed event for the image name 
      // supplied in the constructor (fileName)
      int selectedFileIndex = this.listBoxFileNames.FindString(fileName);
      // FindString matches the start of an entry without regard to case, so "wall" selects
      // "wall2.png". With no match, the first file is selected.
      if (selectedFileIndex == -1)
      {
        // SetSelected raises SelectedIndexChanged, which loads the preview.
        this.listBoxFileNames.SetSelected(0, true);
      }
      else
      {
        this.listBoxFileNames.SetSelected(selectedFileIndex, true);
      }
    }

    private void PopulateListBoxControl()
    {
      // Start with an empty list.
      this.listBoxFileNames.Items.Clear();

      // A failed create is ignored. The second check then leaves the list empty and OK disabled.
      if (!Directory.Exists(imageDirectoryPath))
      {
        try
        {
          Directory.CreateDirectory(imageDirectoryPath);
        }
        catch { }
      }

      if (!Directory.Exists(imageDirectoryPath))
      {
        return;
      }

      DirectoryInfo dirInfo = new DirectoryInfo(imageDirectoryPath);
      FileInfo[] fileInfos = dirInfo.GetFiles();
      foreach (FileInfo fileInfo in fileInfos)
      {
        // Extension includes the dot, so files with no extension or a bare "." are skipped.
        if (fileInfo.Extension.Length > 1) //more than .
        {
          string upperExtension = fileInfo.Extension.ToUpper();
          // Upper-casing makes the check case-insensitive. Only these three extensions are listed,
          // so ".jpeg" files do not appear.
          if ((upperExtension == ".PNG") || (upperExtension == ".BMP") || (upperExtension == ".JPG"))
          {
            listBoxFileNames.Items.Add(fileInfo.Name);
          }
        }
      }
    }

    private void listBoxFileNames_SelectedIndexChanged(object sender, EventArgs e)
    {
      string imageFile = Path.Combine(imageDirectoryPath, this.listBoxFileNames.SelectedItem.ToString());
      // Image.FromFile keeps the file open while the image is in use, so the previous preview is
      // disposed once replaced.
      Image previous = this.pictureBox.Image;
      try
      {
        this.pictureBox.Image = Image.FromFile(imageFile);
      }
      catch (OutOfMemoryException)
      {
        // An empty or damaged image file shows no preview.
        this.pictureBox.Image = null;
      }
      previous?.Dispose();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      // buttonOK has DialogResult OK, so the form closes after this copies the selection.
      this.fileName = this.listBoxFileNames.SelectedItem.ToString();
    }

    /// <summary>
    /// This method handles the double click event of the list box that lists the name of the image files.
    /// On double clicking on an image file name, this method stores the selected file name, sets the DialogResult
    /// of the form to OK, and closes the form.
    /// </summary>
    /// <param name="sender">
    /// A System.Object that represents the control that fired this event.
    /// </param>
    /// 
    /// <param name="e">An System.EventArgs that contains the event dataclass.</param>
    private void listBoxFileNames_DoubleClick(object sender, EventArgs e)
    {
      // A double-click away from any entry can leave nothing selected.
      if (this.listBoxFileNames.SelectedItem == null)
        return;

      this.fileName = this.listBoxFileNames.SelectedItem.ToString();
      this.DialogResult = DialogResult.OK;
    }
  }
}
