using System;
using System.Collections.Generic;

namespace XdsObjects
{
    /// <summary>
    /// Object Containing StudyInstanceUID and a list of DicomSeries Objects
    /// </summary>
    public class DicomStudy
    {
        public DicomStudy()
        {
            //Build a new empty list
            Series = new List<DicomSeries>();
        }

        /// <summary>
        /// Create with a uid already set
        /// </summary>
        /// <param name="StudyUID">UID of the Study</param>
        public DicomStudy(string StudyUID)
        {
            this.StudyInstanceUID = StudyUID;
            //Build a new empty list
            Series = new List<DicomSeries>();
        }

        private string _studyInstanceUID;
        private List<DicomSeries> _series;

        /// <summary>
        /// UID of the Study
        /// </summary>
        public string StudyInstanceUID
        {
            get { return _studyInstanceUID; }
            set { _studyInstanceUID = value; }
        }

        /// <summary>
        /// List Holding all Dicom Series for a study
        /// </summary>
        public List<DicomSeries> Series
        {
            get { return _series; }
            set { _series = value; }
        }
    }
}
