using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DicomObjects;

namespace XdsObjects
{
  partial class XdsDocumentViewer
  {
    public void AddImage(DicomDataSet DataSet)
    {
      g.o();

      if (imageHandler == null)
        throw new Exception("Data received when unexpected");

      imageHandler.Invoke(null, DataSet, "application/dicom", DataSet.InstanceUID);
    }

    private XdsImagingClient.cg imageHandler;

    private class ImageViewer : DicomViewer
    {
      public void AddReceivedImage(Stream stream, object data, string mimeType, string instanceUid)
      {
        if (base.InvokeRequired)
        {
          base.Invoke(new XdsImagingClient.cg(this.AddReceivedImage), new object[] { stream, data, mimeType, instanceUid });
          return;
        }

        if (data is DicomDataSet)
        {
          base.Images.Add(new DicomImage(data as DicomDataSet));
          return;
        }

        if (stream == null)
          return;

        if (mimeType.ToLower() == "application/dicom")
        {
          base.Images.Read(stream);
          return;
        }

        if (mimeType.ToLower() == "image/jpeg")
          base.Images.Add(new DicomImage(new Bitmap(stream)));
      }
    }

    private IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
      this.SuspendLayout();

      this.Size = new Size(636, 466);

      this.ResumeLayout(false);
    }
    #endregion

  }
}
