using System.Collections.Generic;

namespace XdsObjects 
{
    /// <summary>
    /// Series field for a DicomStudy object
    /// </summary>
    public class DicomSeries
    {

        /// <summary>
        /// Both constructors start the list empty rather than null, so ids can be added at once.
        /// </summary>
        public DicomSeries()
        {
            //Create an empty list
            DocumentUniqueIds = new List<string>();
        }

        /// <summary>
        /// Create with a uid already set
        /// </summary>
        /// <param name="SeriesUID">UID of the Series</param>
        public DicomSeries(string SeriesUID)
        {
            // Stored as given, unchecked; the parameterless constructor leaves it null.
            this.SeriesInstanceUID = SeriesUID;
            //Create an empty list
            DocumentUniqueIds = new List<string>();
        }


        private List<string> _documentUniqueIds;
        private string _seriesInstanceUID;

        /// <summary>
        /// UID of the Series
        /// </summary>
        public string SeriesInstanceUID
        {
            get { return _seriesInstanceUID; }
            set { _seriesInstanceUID = value; }
        }

        /// <summary>
        /// List of Document Unique Ids
        /// </summary>
        public List<string> DocumentUniqueIds
        {
            // Returns the held list itself, so callers' additions change this series.
            get { return _documentUniqueIds; }
            set { _documentUniqueIds = value; }
        }
    }
}
