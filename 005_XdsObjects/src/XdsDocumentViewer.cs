/*
 * Shows a stored document inside a WinForms control that holds one split container. The first
 * panel carries the main view, and the second opens only for a CDA attachment.
 * Display(XdsDocument) picks a stylesheet by format code and passes the raw bytes on. The byte
 * overload clears both panels and dispatches on the upper-cased MIME type: DICOM goes to an image
 * viewer, multipart recurses on its first part, XML is rendered by a browser with an optional XSL
 * instruction, and anything else is written to a temporary file and opened in a browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DicomObjects;

namespace XdsObjects
{
  public partial class XdsDocumentViewer : ScrollableControl
  {
    /// <summary>
    /// Maps format code values to stylesheet hrefs, which GetStyleSheet reads.
    /// </summary>
    Dictionary<string, string> _StyleSheets = new Dictionary<string, string>();
    XdsImagingClient _imagingClient = new XdsImagingClient();

    public XdsDocumentViewer()
    {
      InitializeComponent();

      // The split container is built here, not in InitializeComponent, and fills the control; each
      // Display path clears its panels and sets which of them are collapsed.
      splitContainer = new SplitContainer();

      splitContainer.Orientation = Orientation.Vertical;

      this.Controls.Add(splitContainer);

      splitContainer.Dock = DockStyle.Fill;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public XdsImagingClient ImagingClient
    {
      set { _imagingClient = value; }
      get { return _imagingClient; }
    }

    public Dictionary<string, string> StyleSheets
    {
      set { _StyleSheets = value; }
      get { return _StyleSheets; }
    }

    /// <summary>
    /// Returns the stylesheet for an exact format code match, else the entry under the empty key,
    /// else null; with keys only for "X" and "", format "Y" gets the "" entry.
    /// </summary>
    internal string GetStyleSheet(string formatCode)
    {
      if (StyleSheets.ContainsKey(formatCode))
        return StyleSheets[formatCode];

      if (StyleSheets.ContainsKey(""))
        return StyleSheets[""];

      return null;
    }

    public void Display(XdsDocument doc)
    {
      g.o();

      // Non-XML documents keep this empty value, and an XML document without a match gets null;
      // the byte overload treats both as no stylesheet.
      string styleSheet = "";

      if (doc.MimeType.ToUpper() == "APPLICATION/XML" || doc.MimeType.ToUpper() == "TEXT/XML")
      {
        if (doc.FormatCode != null)
        {
          string formatCodeValue = doc.FormatCode.CodeValue;

          styleSheet = this.GetStyleSheet(formatCodeValue);
        }
      }

      Display(doc.Data, doc.MimeType, styleSheet);
    }

    public void Display(byte[] Data, string MimeType, string StyleSheet)
    {
      g.o();

      splitContainer.Panel1.Controls.Clear();
      splitContainer.Panel2.Controls.Clear();

      // With no MIME type, both panels stay empty.
      if (string.IsNullOrEmpty(MimeType))
        return;

      string mimeType = MimeType.ToUpper();

      switch (mimeType)
      {
        case "APPLICATION/DICOM":
          {
            this.Display(Data);
            break;
          }

        case "MULTIPART/RELATED":
          {
            // Only the first part is shown, with the same stylesheet, so a nested multipart
            // recurses again.
            var l = XdsGlobal.SplitMultipart(Data);

            Display(l[0].Data, l[0].Type, StyleSheet);
            break;
          }

        case "APPLICATION/XML":
        case "TEXT/XML":
          {
            XmlDocument d = new XmlDocument();

            // With no resolver, Load does not fetch external DTDs or entities.
            d.XmlResolver = null;

            d.Load(new MemoryStream(Data));

            string tempFilename = "";

            if (!string.IsNullOrEmpty(StyleSheet))
            {
              // The instruction goes before the root element so the browser applies the XSL when
              // it opens the saved file.
              XmlProcessingInstruction pi = d.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"" + StyleSheet + "\"");
              d.InsertBefore(pi, d.DocumentElement);
            }

            // Copies the bundled stylesheet, under its own file name, into the temp directory
            // where the XML file below is saved; an existing copy is left as is.
            if (File.Exists(XdsGlobal.IncludedStyleSheet))
            {
              string id = Path.GetFileName(XdsGlobal.IncludedStyleSheet);

              if (!File.Exists(Path.Combine(Path.GetTempPath(), id)))
                File.Copy(XdsGlobal.IncludedStyleSheet, Path.Combine(Path.GetTempPath(), id));
            }

            // For a CDA document with an unstructured body, the embedded content becomes a file
            // that is shown in the second panel.
            if (d.DocumentElement.Name == "ClinicalDocument")
            {
              XmlNamespaceManager nm = new XmlNamespaceManager(d.NameTable);

              nm.AddNamespace("default", "urn:hl7-org:v3");

              string xpath = "default:component/default:nonXMLBody/default:text";

              var r = d.DocumentElement.SelectNodes(xpath, nm);

              if (r.Count > 0)
              {
                var c = r[0];

                string ext = XdsGlobal.GetExtension(c.Attributes["mediaType"].Value);

                // Line breaks and spaces are removed so the base64 decoder gets one unbroken
                // string.
                string b64d = c.InnerText.Replace("\r\n", "").Replace(" ", "").Trim();

                tempFilename = Path.GetTempFileName() + ext;

                // B64 content is decoded to bytes. Otherwise, element children are scanned for a
                // reference, whose value replaces the file name so the browser navigates to it.
                // Failing both, the text is written as is.
                if (c.Attributes["representation"] != null && c.Attributes["representation"].Value == "B64")
                  File.WriteAllBytes(tempFilename, Convert.FromBase64String(b64d));
                else if (c.ChildNodes.OfType<XmlElement>().Any())
                {
                  foreach (XmlNode n in c.ChildNodes)
                  {
                    if (n.Name.Equals("reference") && n.Attributes["value"] != null && !string.IsNullOrEmpty(n.Attributes["value"].Value))
                    {
                      tempFilename = n.Attributes["value"].Value;
                      break;
                    }
                  }
                }
                else
                  File.WriteAllText(tempFilename, b64d);
              }
            }

            string f = Path.GetTempFileName() + ".xml";

            d.Save(f);

            // The main view goes in Panel1; Panel2 stays collapsed unless an attachment name was
            // set.
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = true;

            WebBrowser w = new WebBrowser();

            w.Navigate(f);

            w.Dock = DockStyle.Fill;

            splitContainer.Panel1.Controls.Add(w);

            if (!string.IsNullOrEmpty(tempFilename))
            {
              splitContainer.Panel2Collapsed = false;

              WebBrowser attachmentBrowser = new WebBrowser();

              attachmentBrowser.Navigate(tempFilename);

              attachmentBrowser.Dock = DockStyle.Fill;

              splitContainer.Panel2.Controls.Add(attachmentBrowser);
            }
            break;
          }

        default:
          {
            splitContainer.Panel2Collapsed = true;
            splitContainer.Panel1Collapsed = false;

            WebBrowser w = new WebBrowser();

            // The extension derived from the MIME type lets the browser choose how to open the
            // file.
            string f = Path.GetTempFileName() + XdsGlobal.GetExtension(MimeType);

            File.WriteAllBytes(f, Data);

            w.Navigate(f);

            w.Dock = DockStyle.Fill;

            splitContainer.Panel1.Controls.Add(w);
            break;
          }
      }
    }

    SplitContainer splitContainer;

    void Display(byte[] data)
    {
      // Marshals to the UI thread, because the viewer is created and added to the panel here.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<byte[]>(this.Display), new object[] { data });
        return;
      }

      g.o();

      ImageViewer v = new ImageViewer();

      v.Size = new Size(100, 100);
      v.MultiColumns = 1;
      v.MultiRows = 1;

      DicomDataSet dds = new DicomDataSet(data);

      splitContainer.Panel2Collapsed = true;

      v.Dock = DockStyle.Fill;

      splitContainer.Panel1.Controls.Add(v);

      // For a key object selection, imageHandler points at the viewer's AddReceivedImage only
      // while ImagingClient.a runs, and AddImage throws outside that window. Any other data set is
      // shown as a single image.
      if (dds.SOPClass == (string)DicomUIDs.SOPClasses.KeyObjectSelectionDocument)
      {
        v.Images.Clear();

        imageHandler = new XdsImagingClient.cg(v.AddReceivedImage);

        ImagingClient.a(dds, imageHandler, ImagingClient.XdsDomain);

        imageHandler = null;
      }
      else
        v.Images.Add(new DicomImage(dds));

      // The grid side is the ceiling of the square root of the image count, at least 1: 5 images
      // give 3 by 3, and none gives 1 by 1.
      v.MultiColumns = Math.Max((short)1, (short)Math.Ceiling(Math.Sqrt(v.Images.Count)));
      v.MultiRows = Math.Max((short)1, (short)Math.Ceiling(Math.Sqrt(v.Images.Count)));
      v.CurrentIndex = 0;
    }

    public void Display(string FileName)
    {
      // The MIME type comes from the file name, and no stylesheet is applied.
      byte[] bytes = System.IO.File.ReadAllBytes(FileName);
      string s = XdsGlobal.GetMimeType(FileName);
      Display(bytes, s, "");
    }

    public void Clear()
    {
      splitContainer.Panel1.Controls.Clear();
      splitContainer.Panel2.Controls.Clear();
    }
  }
}
