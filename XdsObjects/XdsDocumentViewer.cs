/*
 * A WinForms control that shows a document's bytes in a two-pane split container and picks the
 * renderer from the MIME type. XML is saved to a temporary file, optionally with a stylesheet
 * instruction, and shown in a WebBrowser in the first pane. For an HL7 ClinicalDocument with a
 * nonXMLBody, the embedded content, or the location it references, is shown in the second pane.
 * DICOM goes to a nested viewer, and a key object selection document is expanded through
 * ImagingClient, which feeds images back through the addDataSet callback while that callback is
 * set. Every display call clears and disposes the previous controls first, and the public entry
 * points call LicenseGuard.CheckViewer before the internal display methods.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Configuration;

using System.Linq;

namespace XdsObjects
{
  /// <summary>
  /// Provides viewer capability for document types
  /// </summary>
  public class XdsDocumentViewer : ScrollableControl
  {
    /// <summary>
    /// Panel1 holds the main view. Panel2 is only uncollapsed to show the embedded or referenced
    /// body of a ClinicalDocument.
    /// </summary>
    private SplitContainer hh;
    /// <summary>
    /// This is non-null only while RetrieveFromKOS runs inside displayDicomData, and AddImage
    /// throws at any other time.
    /// </summary>
    private XdsImagingClient.RetrieveCallback addDataSet;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// A dictionary of handleable stylesheets.  
    /// </summary>
    /// <remarks>
    /// The key is the codeValue of the format code for which the stylesheet is to be used.
    /// If the code is not found in the dictionary, the stylesheet stored with the empty key value is used.
    /// </remarks>
    public Dictionary<string, string> StyleSheets { get { return styleSheets_Renamed; } set { styleSheets_Renamed = value; } }
    private Dictionary<string, string> styleSheets_Renamed = new Dictionary<string, string>();

    /// <summary>
      /// Gets or sets the imaging document source for this component.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public XdsImagingClient ImagingClient { get { return imagingClient_Renamed; } set { imagingClient_Renamed = value; } }
    private XdsImagingClient imagingClient_Renamed = new XdsImagingClient();

    /// <summary>
    /// Creates a new document viewer.
    /// </summary>
    public XdsDocumentViewer()
    {
      InitializeComponent();
      hh = new SplitContainer();
      hh.Orientation = Orientation.Vertical;
      Controls.Add(hh);
      hh.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Falls back to the empty-key entry. For example, if "X" is missing but "" is present, the
    /// default sheet is returned; with neither present the result is null, which displayData treats
    /// as no stylesheet.
    /// </summary>
    internal string getStyleSheet(string codeValue)
    {
      if (StyleSheets.ContainsKey(codeValue))
        return StyleSheets[codeValue];
      else if (StyleSheets.ContainsKey(""))
        return StyleSheets[""];
      else
        return null;
    }

    /// <summary>
    /// Display the contents of the document.
    /// </summary>
    /// <param name="doc">The xds document to display.</param>
    public void Display(XdsDocument doc)
    {
      LicenseGuard.CheckViewer();
      String stylesheet = "";
      bool canStyle;
      // doc.MimeType must be non-null here because ToUpper is called on it.
      string mt = doc.MimeType.ToUpper();
      canStyle = mt == "APPLICATION/XML" || mt == "TEXT/XML";

      // Only XML documents with a format code get a stylesheet; everything else passes "".
      if (canStyle && doc.FormatCode != null) stylesheet = this.getStyleSheet(doc.FormatCode.CodeValue);

      Display(doc.Data, doc.MimeType, stylesheet);
    }

    /// <summary>
    /// Display the contents of the rawData
    /// </summary>
    /// <param name="Data">The data to display.</param>
    /// <param name="MimeType">The mime type of the data.</param>
    /// <param name="StyleSheet">The path to a style to apply to the data.</param>
    public void Display(byte[] Data, string MimeType, string StyleSheet)
    {
      LicenseGuard.CheckViewer();
      displayData(Data, MimeType, StyleSheet);
    }

    // Display after its licence check
    internal void displayData(byte[] Data, string MimeType, string StyleSheet)
    {
      XmlDocument xDoc = null;
      String Mtyp = null, location = null;
      XmlNodeList nl = null;
      XmlNode xn = null;
      string txt = null;
      // Clear runs before the MIME check, so a null or empty MimeType leaves the viewer blank
      // rather than showing the old content.
      Clear();
      if (string.IsNullOrEmpty(MimeType))
        return;
      switch (MimeType.ToUpper())
      {
        case "TEXT/XML":
        case "APPLICATION/XML":
          xDoc = new XmlDocument();
          // With no resolver, external DTDs and entities are not fetched while loading.
          xDoc.XmlResolver = null;
          xDoc.Load(new MemoryStream(Data));
          location = "";
          if (!string.IsNullOrEmpty(StyleSheet))
          {
            // The instruction goes before the root element so the browser applies the XSL when it
            // renders the saved file. For example, a StyleSheet of "cda.xsl" yields
            // href="cda.xsl".
            XmlProcessingInstruction xss = xDoc.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + StyleSheet + "\"");
            xDoc.InsertBefore(xss, xDoc.DocumentElement);
          }
          // Copies the included stylesheet into the temp folder, where the XML is later saved, so
          // a relative href naming that file can be found. An existing copy is never overwritten.
          if (System.IO.File.Exists(XdsGlobal.IncludedStyleSheet))
          {
            string fn = Path.GetFileName(XdsGlobal.IncludedStyleSheet);
            if (!File.Exists(System.IO.Path.Combine(System.IO.Path.GetTempPath(), fn)))
              File.Copy(XdsGlobal.IncludedStyleSheet, System.IO.Path.Combine(System.IO.Path.GetTempPath(), fn));
          }
          if (xDoc.DocumentElement.Name == "ClinicalDocument" )
          {
            System.Xml.XmlNamespaceManager nsManager = new System.Xml.XmlNamespaceManager(xDoc.NameTable);
            // XPath has no syntax for a default namespace, so the HL7 v3 namespace is bound to the
            // prefix "default".
            nsManager.AddNamespace("default", "urn:hl7-org:v3");
            string xpath = "default:component/default:nonXMLBody/default:text";
            nl = xDoc.DocumentElement.SelectNodes(xpath, nsManager);
            if (nl.Count > 0)
            {
              xn = nl[0];

              // Whatever Utilities.ExtensionToMime returns for the mediaType attribute is appended
              // to the temp file name as its suffix. Without the attribute, the suffix is empty.
              Mtyp = xn.Attributes["mediaType"] != null ? Utilities.ExtensionToMime(xn.Attributes["mediaType"].Value) : "";
              // Line breaks and spaces are removed so base64 content decodes, and this also
              // applies to the plain-text branch.
              txt = xn.InnerText.Replace("\r\n", "").Replace(" ", "").Trim();

              // GetTempFileName creates an empty file, and appending the suffix gives a second,
              // different path for the extracted content.
              location = Path.GetTempFileName() + Mtyp;

              // There are three cases. "B64" decodes to a file. A reference child makes location
              // the first non-empty value attribute, and nothing is written. Otherwise the text is
              // written as-is.
              if (xn.Attributes["representation"] != null && xn.Attributes["representation"].Value == "B64")
              {
                File.WriteAllBytes(location, Convert.FromBase64String(txt));
              }
              else if (xn.ChildNodes.OfType<XmlElement>().Any(e => e.Name.Equals("reference")))
              {
                foreach (XmlNode paragraph in xn.ChildNodes)
                {
                  if (paragraph.Name.Equals("reference"))
                  {
                    if (paragraph.Attributes["value"] != null)
                    {
                      if (!string.IsNullOrEmpty(paragraph.Attributes["value"].Value))
                      {
                        location = paragraph.Attributes["value"].Value;
                        break;
                      }
                    }
                  }
                }
              }
              else
              {
                File.WriteAllText(location, txt);
              }
            }
          }
          // The whole document, including any inserted stylesheet instruction, is saved to a fresh
          // temp file for the first pane.
          string xmlFile = Path.GetTempFileName() + ".xml";
          xDoc.Save(xmlFile);
          hh.Panel1Collapsed = false;
          hh.Panel2Collapsed = true;
          WebBrowser wb1 = new WebBrowser();
          wb1.Navigate(xmlFile);
          wb1.Dock = System.Windows.Forms.DockStyle.Fill;
          hh.Panel1.Controls.Add(wb1);
          // location stays "" for non-CDA XML or a CDA without a nonXMLBody text, so the second
          // pane remains collapsed.
          if (!string.IsNullOrEmpty(location))
          {
            hh.Panel2Collapsed = false;
            WebBrowser wb = new WebBrowser();
            wb.Navigate(location);
            wb.Dock = System.Windows.Forms.DockStyle.Fill;
            hh.Panel2.Controls.Add(wb);
          }
          break;

        case "APPLICATION/DICOM":
          this.displayDicom(Data);
          break;
        case "MULTIPART/RELATED":
          List<BodyPart> li = Utilities.DecodeMessage(Data);
          // Re-enters the public Display with only the first decoded body part, so this call runs
          // LicenseGuard.CheckViewer again.
          Display(li[0].Bytes, li[0].Type, StyleSheet);
          break;
        default:
          hh.Panel2Collapsed = true;
          hh.Panel1Collapsed = false;
          WebBrowser wb2 = new WebBrowser();
          // The temp file gets the ExtensionToMime result of the MIME type as its suffix, and the
          // browser navigates to that file.
          string fld1 = Path.GetTempFileName() + Utilities.ExtensionToMime(MimeType);
          File.WriteAllBytes(fld1, Data);
          wb2.Navigate(fld1);
          wb2.Dock = System.Windows.Forms.DockStyle.Fill;
          hh.Panel1.Controls.Add(wb2);
          break;
      }
    }

    private void displayDicom(byte[] data)
    {
      // Re-invokes itself on the control's UI thread when called from another thread.
      if (this.InvokeRequired)
        this.Invoke(new Action<byte[]>(this.displayDicom), data);
      else
      {
        LicenseGuard.CheckViewer();
        displayDicomData(data);
      }
    }

    // displayDicom after its licence check
    internal void displayDicomData(byte[] data)
    {
      ImageOneViewer oneViewer = new ImageOneViewer();
      oneViewer.Size = new System.Drawing.Size(100, 100);
      oneViewer.MultiColumns = 1;
      oneViewer.MultiRows = 1;
      DicomObjects.DicomDataSet ds = new DicomObjects.DicomDataSet(data);
      hh.Panel2Collapsed = true;
      oneViewer.Dock = DockStyle.Fill;
      hh.Panel1.Controls.Add(oneViewer);
      // For a key object selection document, the viewer starts empty and addDataSet is set only
      // for the duration of RetrieveFromKOS. Retrieved items reach AddRetrievedData through that
      // callback, and AddImage works only during that call.
      if (ds.SOPClass == DicomObjects.DicomUIDs.SOPClasses.KeyObjectSelectionDocument)
      {
        oneViewer.Images.Clear();
        addDataSet = new XdsImagingClient.RetrieveCallback(oneViewer.AddRetrievedData);
        ImagingClient.RetrieveFromKOS(ds, addDataSet, ImagingClient.XdsDomain);
        addDataSet = null;
      }
      else oneViewer.Images.Add(new DicomObjects.DicomImage(ds));
      // Builds a square grid of ceil(sqrt(count)) cells per side, at least 1. For example, 5
      // images give sqrt 2.24, rounded up to a 3×3 grid, and 0 images give 1×1.
      oneViewer.MultiColumns = (short) System.Math.Max(1, System.Math.Ceiling(System.Math.Sqrt(oneViewer.Images.Count)));
      oneViewer.MultiRows = (short)System.Math.Max(1, System.Math.Ceiling(System.Math.Sqrt(oneViewer.Images.Count)));
      oneViewer.CurrentIndex = 0;
    }

    /// <summary>
    /// Show the contents of a file.
    /// </summary>
    /// <param name="FileName">The name of the file to display.</param>
    public void Display(string FileName)
    {
      byte[] rd;
      string Mtyp;
      rd = File.ReadAllBytes(FileName);

      // The ExtensionToUti result of the file name is used as the MIME type, and no stylesheet is
      // applied.
      Mtyp = Utilities.ExtensionToUti(FileName);
      Display(rd, Mtyp, "");
    }

    /// <summary>
    /// Clear all the displayed data.
    /// </summary>
    public void Clear()
    {
      // Takes a snapshot of both panels first so the controls can still be disposed after the
      // collections are emptied.
      List<Control> old = hh.Panel1.Controls.Cast<Control>().Concat(hh.Panel2.Controls.Cast<Control>()).ToList();
      hh.Panel1.Controls.Clear();
      hh.Panel2.Controls.Clear();
      foreach (Control c in old)
        c.Dispose();
    }

    /// <summary>
    /// If a dicom dataset is received, the IHE protocol requires it to be displayed unsolicited.  Call this method to display the image
    /// </summary>
    /// <param name="DataSet">The dataset to be displayed.</param>
    public void AddImage(DicomObjects.DicomDataSet DataSet)
    {
      LicenseGuard.CheckViewer();
      // Outside a KOS retrieval there is no target viewer, so the data is rejected.
      if (addDataSet == null)
        throw new System.Exception("Data received when unexpected");
      // Passes a null stream with the dataset as the data object, which AddRetrievedData's DICOM
      // branch adds directly without reading a stream.
      addDataSet.Invoke(null, DataSet, "application/dicom", DataSet.InstanceUID);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    #region Vom Designer generierter Code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung - 
    /// der Inhalt der Methode darf nicht mit einem 
    /// Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // XdsDocumentViewer
      // 
      this.Size = new System.Drawing.Size(636, 466);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// A DICOM viewer whose AddRetrievedData has the RetrieveCallback signature, so it can receive
    /// images from ImagingClient.
    /// </summary>
    private class ImageOneViewer : DicomObjects.DicomViewer
    {
      public ImageOneViewer()
        : base()
      {
      }

      /// <summary>
      /// Marshals to the UI thread, then matches the MIME type case-insensitively. DICOM prefers a
      /// supplied dataset and otherwise reads the stream, JPEG is decoded from the stream into a
      /// bitmap, and all other types are ignored.
      /// </summary>
      public void AddRetrievedData(Stream stream, object data, string mimeType, string uid)
      {

        if (base.InvokeRequired)
        {
          base.Invoke(new XdsImagingClient.RetrieveCallback(AddRetrievedData), stream, data, mimeType, uid);
          return;
        }
        switch (mimeType.ToLower())
        {
          case "application/dicom":
            if (data is DicomObjects.DicomDataSet)
              base.Images.Add(new DicomObjects.DicomImage(data as DicomObjects.DicomDataSet));
            else
              base.Images.Read(stream);
            break;
          case "image/jpeg":
            if (stream != null)
              base.Images.Add(new DicomObjects.DicomImage(new Bitmap(stream)));
            break;
          default:
            break;
        }
      }
    }
  }
}
