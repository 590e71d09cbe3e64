/*
 * Gathers XdsErrorItem entries into one exception so that several failures can be raised together.
 * Internal code adds entries through Add. Message joins the ToString text of every item, each
 * followed by CRLF. A leading count line is added only when there is more than one item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using XdsObjects.Enums;

namespace XdsObjects
{
    /// <summary>
    /// Represents an error from the adapter
    /// </summary>
    public class XdsError : Exception
    {
        #region Props
        public List<XdsErrorItem> ErrorList
        {
            get { return err; }
            set { err = value; }
        }
        #endregion

        #region Internals
        List<XdsErrorItem> err = new List<XdsErrorItem>();
        #endregion

        #region Internal ctor
        internal XdsError()
            : base()
        {
        }
        #endregion

        #region Internal APIs
        internal void Add(XdsErrorItem Item)
        {
            ErrorList.Add(Item);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Summary of the error message
        /// </summary>
        public override string Message
        {
            get
            {
                StringBuilder S = new StringBuilder();

                // With exactly one item, no count line is written. With zero items, Message is an
                // empty string.
                if (ErrorList.Count > 1)
                    S.Append(ErrorList.Count + " Errors\r\n");

                foreach (XdsErrorItem Item in ErrorList)
                    S.Append(Item.ToString() + "\r\n");

                return S.ToString();
            }
        }
        #endregion
    }
}
