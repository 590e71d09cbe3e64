/*
 * Callback signature for handing a newly accepted TLS connection to its subscribers.
 */
using ValreTix.Security.EventArguments;

namespace ValreTix.Security.Delegates
{
    public delegate void OnConnectDelegate(OnConnectArgs e);
}
