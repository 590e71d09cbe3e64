/*
 * Mutable carrier pairing an array of WCF binding elements with an endpoint address, handed to
 * ModifyBindings.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace ValreTix.Security.EventArguments
{
	public class ModifyBindingsArgs
	{
		private BindingElement[] _Bindings;
		private EndpointAddress _Endpoint;
		/// <summary>
		/// The setter stores the array reference as given, with no copy or null check.
		/// </summary>
		public BindingElement[] Bindings
		{
			get
			{
				return _Bindings;
			}
			set
			{
				_Bindings = value;
			}
		}
		public EndpointAddress Endpoint
		{
			get
			{
				return _Endpoint;
			}
			set
			{
				_Endpoint = value;
			}
		}
	}
}
