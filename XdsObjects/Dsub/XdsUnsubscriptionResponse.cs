using System;
using System.Linq;

using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub
{
	/// <summary>
	/// Result from Unsubscription activity
	/// </summary>
	public class XdsUnsubscriptionResponse : XdsRegistryResponse
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
		public XdsUnsubscriptionResponse() { }

		/// <summary>
		/// Constructor with user specified exception and error code
		/// </summary>
		/// <param name="e"></param>
		/// <param name="ErrorCode"></param>
		public XdsUnsubscriptionResponse(Exception e, Enums.XdsErrorCode ErrorCode) :
			base(e, ErrorCode) { }

		/// <summary>
		/// An unsubscribe reply carries no content, so a new empty schema object is returned on
		/// every call.
		/// </summary>
		internal UnsubscribeResponse ConvertToSchemaObject()
		{
			return new UnsubscribeResponse();
		}

	}
}
