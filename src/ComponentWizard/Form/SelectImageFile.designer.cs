using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.ADT.AecDtlDbUI.ComponentWizard.Form
{
  public partial class SelectImageFile
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pictureBox;
    protected Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonCancel;
    protected Autodesk.ADT.AecDtlDbUI.Controls.DtlButton buttonOK;
    private ListBox listBoxFileNames;
    private Label labelAvailableFiles;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectImageFile));
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.buttonCancel = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
      this.buttonOK = new Autodesk.ADT.AecDtlDbUI.Controls.DtlButton();
      this.listBoxFileNames = new System.Windows.Forms.ListBox();
      this.labelAvailableFiles = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox
      // 
      resources.ApplyResources(this.pictureBox, "pictureBox");
      this.pictureBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.TabStop = false;
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Click += new System.EventHandler(this.okButton_Click);
      // 
      // listBoxFileNames
      // 
      resources.ApplyResources(this.listBoxFileNames, "listBoxFileNames");
      this.listBoxFileNames.Name = "listBoxFileNames";
      this.listBoxFileNames.DoubleClick += new System.EventHandler(this.listBoxFileNames_DoubleClick);
      this.listBoxFileNames.SelectedIndexChanged += new System.EventHandler(this.listBoxFileNames_SelectedIndexChanged);
      // 
      // labelAvailableFiles
      // 
      resources.ApplyResources(this.labelAvailableFiles, "labelAvailableFiles");
      this.labelAvailableFiles.Name = "labelAvailableFiles";
      // 
      // SelectImageFile
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.pictureBox);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.listBoxFileNames);
      this.Controls.Add(this.labelAvailableFiles);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectImageFile";
      this.ShowInTaskbar = false;
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
