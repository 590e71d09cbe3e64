namespace XdsObjects
{
    public class DicomSeries
    {
        public DicomSeries()
        {
            this.DocumentUniqueIds = new System.Collections.Generic.List<string>();
        }

        public DicomSeries(string SeriesUID)
        {
            this.SeriesInstanceUID = SeriesUID;
            this.DocumentUniqueIds = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Gets or sets the UID of the series
        /// </summary>
        public string SeriesInstanceUID
        {
            get { return SeriesInstanceUIDValue; }
            set { SeriesInstanceUIDValue = value; }
        }

        /// <summary>
        /// Gets or sets a list of document UIDs
        /// </summary>
        public System.Collections.Generic.List<string> DocumentUniqueIds
        {
            get { return this.DocumentUniqueIdsValue; }
            set { this.DocumentUniqueIdsValue = value; }
        }

        string SeriesInstanceUIDValue;
        System.Collections.Generic.List<string> DocumentUniqueIdsValue;
    }
}
