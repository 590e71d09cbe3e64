/*
 * Plain data holders for a two-level grouping: a DicomStudy keeps a list of DicomSeries, and each
 * series keeps a list of document unique id strings. Both constructors of each class create an
 * empty list, so a new object's list is not null until a setter replaces it, possibly with null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using XdsObjects.XML_InnerObjects;
using XdsObjects;
using System.Xml.XPath;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Runtime.CompilerServices;


namespace XdsObjects
{    
    public class DicomStudy
    {
        private string _StudyInstanceUID;
        /// <summary>
        /// Series returns this same list rather than a copy, so callers add series by changing it;
        /// duplicate series UIDs are not checked.
        /// </summary>
        private List<DicomSeries> _Series = null;

        public DicomStudy() 
        {
            this._Series = new List<DicomSeries>();
        }

        /// <summary>
        /// StudyUID is stored as given, with no check for null or empty.
        /// </summary>
        public DicomStudy(string StudyUID)
        {
            this._StudyInstanceUID = StudyUID;
            this._Series = new List<DicomSeries>();
        }

        public string StudyInstanceUID
        {
            get { return this._StudyInstanceUID; }
            set { this._StudyInstanceUID = value; }
        }
        public List<DicomSeries> Series
        {
            get { return this._Series; }
            set { this._Series = value; }
        }
    }

    public class DicomSeries
    {
        private string _SeriesInstanceUID;
        /// <summary>
        /// Entries are plain strings with no check for duplicates or empty values.
        /// </summary>
        private List<string> _DocumentUniqueIds = null;

        public DicomSeries() 
        {
            this._DocumentUniqueIds = new List<string>();
        }

        public DicomSeries(string SeriesUID)
        {
            this._SeriesInstanceUID = SeriesUID;
            this._DocumentUniqueIds = new List<string>();
        }
        public string SeriesInstanceUID
        {
            get { return this._SeriesInstanceUID; }
            set { this._SeriesInstanceUID = value; }
        }
        public List<string> DocumentUniqueIds
        {
            get { return this._DocumentUniqueIds; }
            set { this._DocumentUniqueIds = value; }
        }
    }
}
