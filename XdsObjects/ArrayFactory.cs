/// <summary>
/// Allocates zero-filled uint and byte arrays of the requested length.
/// </summary>
internal static class ArrayFactory
{
	internal static uint[] CreateUIntArray(int length)
	{
		return new uint[length];
	}

	internal static byte[] CreateByteArray(int length)
	{
		return new byte[length];
	}
}
