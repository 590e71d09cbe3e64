namespace XdsObjects
{
    public class DicomStudy
    {
        /// <summary>
        /// Creates a new DicomStudy object
        /// </summary>
        public DicomStudy()
        {
            // An empty list lets callers add series at once; StudyInstanceUID stays null until
            // set.
            this.Series = new System.Collections.Generic.List<DicomSeries>();
        }

        /// <summary>
        /// Creates a new DicomStudy object
        /// </summary>
        /// <param name="StudyUID">UID of the study</param>
        public DicomStudy(string StudyUID)
        {
            this.StudyInstanceUID = StudyUID;
            this.Series = new System.Collections.Generic.List<DicomSeries>();
        }

        /// <summary>
        /// Gets or sets the UID of the Study
        /// </summary>
        public string StudyInstanceUID
        {
            get { return StudyInstanceUIDValue; }
            set { StudyInstanceUIDValue = value; }
        }

        /// <summary>
        /// Gets or sets the Series of the study
        /// </summary>
        public System.Collections.Generic.List<DicomSeries> Series
        {
            get { return this.SeriesValue; }
            // The list is stored as given, not copied, so the caller's later changes show here;
            // assigning null removes the empty list both constructors guarantee.
            set { this.SeriesValue = value; }
        }

        string StudyInstanceUIDValue;
        System.Collections.Generic.List<DicomSeries> SeriesValue;
    }
}
