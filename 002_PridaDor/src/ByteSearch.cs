/// <summary>
/// Byte-pattern search and sizing helpers for ByteArrayPatcher and SelfHashService.
/// </summary>
internal static class ByteSearch
{
	/// <summary>
	/// Repeats or cuts source to length bytes. Example: {1,2} at length 5 gives {1,2,1,2,1}.
	/// </summary>
	public static byte[] ArrayExpander(byte[] source, int length)
	{
		var result = new byte[length];
		for (var i = 0; i < length; i++)
		{
			result[i] = source[i % source.Length];
		}
		return result;
	}

	/// <summary>
	/// Copies data into a zero-filled array of length bytes; longer data is cut.
	/// </summary>
	public static byte[] PadToLength(byte[] data, int length)
	{
		var result = new byte[length];
		System.Array.Copy(data, result, System.Math.Min(data.Length, length));
		return result;
	}

	public static int IndexOf(byte[] buffer, byte[] pattern)
	{
		return IndexOfWithStride(buffer, pattern, 0);
	}

	/// <summary>
	/// Finds pattern with step filler bytes between its bytes: byte i sits at offset + i*(step+1).
	/// </summary>
	public static int IndexOfWithStride(byte[] buffer, byte[] pattern, int step)
	{
		var span = (pattern.Length - 1) * (step + 1);
		for (var offset = 0; offset + span < buffer.Length; offset++)
		{
			var i = 0;
			while (i < pattern.Length && buffer[offset + i * (step + 1)] == pattern[i])
			{
				i++;
			}
			if (i == pattern.Length)
			{
				return offset;
			}
		}
		return -1;
	}

	/// <summary>
	/// Finds the codes of keys with GetLevel() filler bytes after each one, as TryWriteWithSegments
	/// lays them out.
	/// </summary>
	public static int IndexOfWithSegments(byte[] buffer, StatusPair[] keys)
	{
		for (var offset = 0; offset < buffer.Length; offset++)
		{
			var position = offset;
			var i = 0;
			while (i < keys.Length && position < buffer.Length && buffer[position] == keys[i].GetCode())
			{
				position += 1 + keys[i].GetLevel();
				i++;
			}
			if (i == keys.Length)
			{
				return offset;
			}
		}
		return -1;
	}
}
