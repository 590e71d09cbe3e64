using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XdsObjects
{
	/// <summary>
	/// Represents a request to delete a document set
	/// </summary>
	public class XdsDeleteDocumentSetRequest
	{
		/// <summary>
		/// Create new object with list of IDs
		/// </summary>
		/// <param name="IDs">IDs of the documents that should be deleted</param>
		public XdsDeleteDocumentSetRequest(List<string> IDs)
		{
			this.ObjectIDList = IDs;
		}

		private List<string> _ObjectIDList;
		private List<String> ObjectIDList { get { return _ObjectIDList; } set { _ObjectIDList = value; } }

		internal XML_InnerObjects.RemoveObjectsRequest ToXml()
		{
			var Result = new XML_InnerObjects.RemoveObjectsRequest();

			foreach (string I in ObjectIDList)
			{
				Result.ObjectRefList.Add(new XML_InnerObjects.ObjectRef(I));
			}

			return Result;
		}
	}
}
