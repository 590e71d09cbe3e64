/*
 * Mutable container carrying a binding element array and an endpoint address, so a handler can
 * inspect or replace either one. Both properties pass straight through to private fields without
 * validation, and null is stored as given.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ValreTix.Security.EventArguments
{
    public class ModifyBindingsArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private BindingElement[] bindings;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private EndpointAddress endpoint;

        public BindingElement[] Bindings
        {
            get
            {
                return this.bindings;
            }
            set
            {
                this.bindings = value;
            }
        }

        public EndpointAddress Endpoint
        {
            get
            {
                return this.endpoint;
            }
            set
            {
                this.endpoint = value;
            }
        }
    }
}
