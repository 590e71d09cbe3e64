using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using XdsObjects.Enums;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects.Dsub {
	/// <summary>
	/// <para>The response object for a subscription request</para>
	/// <para>This class contains the result of the last subscription request to the current channel</para>
	/// </summary>
	public class XdsSubscriptionResponse : XdsRegistryResponse {
		/// <summary>
		/// The address of the notification uri
		/// </summary>
		public string Address {
			get {return _address;}
			set {_address = value;}
		}
		/// <summary>
		/// The time the subscription will be terminated if not renewed.
		/// </summary>
		public DateTime TerminationTime {
			get {return _terminationTime;}
			set {_terminationTime = value;}
		}
		/// <summary>
		/// Returns the subscription Id. This is extracted from the address of the notification uris
		/// </summary>
		public string SubscriptionId {
			get {return _subscriptionId;}
			set {_subscriptionId = value;}
		}
		/// <summary>
		/// Parameterless constructor. Used by serializers
		/// </summary>
		public XdsSubscriptionResponse() {
		}
		internal static XdsSubscriptionResponse FromRaw(SubscribeResponse r) {
			var ret = new XdsSubscriptionResponse {Address = r.SubscriptionReference.Address, TerminationTime = r.TerminationTime};
			try {
				var address = ret.Address;
				if (address.EndsWith("/"))
					address = address.Substring(0, address.Length - 1);
				var ps = address.LastIndexOf("/") + 1;
				ret.SubscriptionId = address.Substring(ps, address.Length - ps);
			} catch {
				ret.SubscriptionId = "Unknown";
			}
			return ret;
		}
		internal SubscribeResponse toRaw() {
			return new SubscribeResponse{SubscriptionReference = new SubscriptionReference{Address=Address},TerminationTime=TerminationTime};
		}
		private string _address;
		private DateTime _terminationTime;
		private string _subscriptionId;
		/// <summary>
		/// Initializes the object to reflect a response error
		/// </summary>
		/// <param name="e">The exception that caused the error</param>
		/// <param name="ErrorCode">The error code of the error</param>
		/// <remarks>
		/// 	<para>This sets the response status to -1 to indicate error</para>
		/// </remarks>
		public XdsSubscriptionResponse(Exception e, XdsErrorCode ErrorCode) : base(e, ErrorCode) {
		}
	}
}
