using System.Collections;
using System.Security.Policy;

/// <summary>
/// Host evidence of an assembly by type. Evidence.GetHostEvidence&lt;T&gt;() is missing on Mono
/// (MissingMethodException when the calling method is compiled); the host enumerator has the same objects.
/// </summary>
internal static class HostEvidence
{
    /// <summary>The host evidence object of type T, or null when the evidence holds none</summary>
    internal static T Get<T>(Evidence evidence) where T : class
    {
        if (evidence == null)
            return null;
        IEnumerator hostEvidence = evidence.GetHostEnumerator();
        while (hostEvidence.MoveNext())
        {
            T found = hostEvidence.Current as T;
            if (found != null)
                return found;
        }
        return null;
    }
}
