/*
 * Writes replacement data over the first match of a search pattern inside a byte buffer, changing
 * the buffer in place. Every public method first pads the replacement to a fixed length and throws
 * MelreRixException when it is longer than that length. It then finds the match through ByteSearch
 * and writes the padded data. The match can be found in three ways: as one contiguous block, with
 * a fixed gap after each byte, or with a per-byte gap taken from StatusPair keys. Each method
 * returns false when no match is found.
 */
using System.Text;
using PridaDor.Exceptions;

internal sealed class ByteArrayPatcher
{
	/// <summary>
	/// Right-pads with spaces up to finalBufferLength, so "AB" with length 5 becomes "AB   ". Input
	/// already at or over that length is returned unchanged.
	/// </summary>
	private static string PadWithSpaces(string input, int finalBufferLength)
	{
		if (input.Length >= finalBufferLength)
		{
			return input;
		}

		var sb = new StringBuilder(input, finalBufferLength);
		for (var i = input.Length; i < finalBufferLength; i++)
		{
			sb.Append(' ');
		}

		return sb.ToString();
	}

	/// <summary>
	/// UTF-16 variant: each character becomes two bytes, so a padded 5-character code overwrites 10
	/// bytes from the match.
	/// </summary>
	public static bool ReplaceUnicodeText(byte[] buffer, string sequential, string inplaceCode, int length)
	{
		return ReplaceEncodedText(buffer, Encoding.Unicode, sequential, inplaceCode, length);
	}

	public static bool ReplaceEncodedText(byte[] buffer, Encoding sequentialEncoding, string sequential, string inplaceCode, int length)
	{
		// Checked before searching, so an oversized code throws even when the pattern is absent
		// from the buffer.
		if (inplaceCode.Length > length)
		{
			throw new MelreRixException(string.Format(ResourceCache.GetString(656750774), inplaceCode.Length, length));
		}
		var finalCode = PadWithSpaces(inplaceCode, length);

		// The pattern and the code use the same encoding, so the written bytes line up with the
		// matched text.
		var sequentialBytes = sequentialEncoding.GetBytes(sequential);
		var index = ByteSearch.IndexOf(buffer, sequentialBytes);
		if (index < 0)
		{
			return false;
		}

		var finalCodeByte = sequentialEncoding.GetBytes(finalCode);
		for (var i = 0; i < finalCodeByte.Length; i++)
		{
			buffer[index + i] = finalCodeByte[i];
		}
		return true;
	}

	public static bool ReplaceBytePattern(byte[] buffer, byte[] sequential, byte[] inplaceCode, int length)
	{
		if (inplaceCode.Length > length)
		{
			throw new MelreRixException(string.Format(ResourceCache.GetString(656750774), inplaceCode.Length, length));
		}
		// Padding is done by ByteSearch.PadToLength, so the written block is always length bytes
		// long.
		var finalCode = ByteSearch.PadToLength(inplaceCode, length);

		var index = ByteSearch.IndexOf(buffer, sequential);

		if (index < 0)
		{
			return false;
		}

		for (var i = 0; i < finalCode.Length; i++)
		{
			buffer[index + i] = finalCode[i];
		}

		return true;
	}

	public static bool TryReplaceWithStride(byte[] buffer, byte[] sequential, int sequentialStep, byte[] inplaceCode,
		int length)
	{
		int index;
		// The match index is discarded; use TryReplaceWithStrideIndex when the caller needs it.
		return TryReplaceWithStrideIndex(buffer, sequential, sequentialStep, inplaceCode, length, out index);
	}

	public static bool TryReplaceWithStrideIndex(byte[] buffer, byte[] sequential, int sequentialStep, byte[] inplaceCode,
		int length, out int index)
	{
		index = -1;
		if (inplaceCode.Length > length)
		{
			throw new MelreRixException(string.Format(ResourceCache.GetString(656750774), inplaceCode.Length, length));
		}
		var resultCode = ByteSearch.PadToLength(inplaceCode, length);
		// The pattern is searched with the same step that is later used for writing, so the bytes
		// are written back over the positions that matched.
		index = ByteSearch.IndexOfWithStride(buffer, sequential, sequentialStep);
		if (index < 0)
		{
			return false;
		}

		if (!TryWriteWithStride(buffer, index, sequentialStep, resultCode))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Byte i lands at virtualOffset + i * (sequentialStep + 1). For example, offset 10 and step 1
	/// put three bytes at 10, 12 and 14.
	/// </summary>
	public static bool TryWriteWithStride(byte[] raw, int virtualOffset, int sequentialStep, byte[] sequentialInplaceCode)
	{
		if (virtualOffset < 0)
		{
			return false;
		}

		// This bound counts only the code length, not the gaps added by the step.
		if (raw.Length < virtualOffset + sequentialInplaceCode.Length)
		{
			return false;
		}

		for (var i = 0; i < sequentialInplaceCode.Length; i++)
		{
			raw[virtualOffset + i + (i * sequentialStep)] = sequentialInplaceCode[i];
		}

		return true;
	}

	public static bool TryReplaceWithSegments(byte[] buffer, StatusPair[] keys, byte[] coderawData, int coderawLength)
	{
		int index;
		return TryReplaceWithSegmentsIndex(buffer, keys, coderawData, coderawLength, out index);
	}

	/// <summary>
	/// Works like TryReplaceWithStrideIndex, but the gap after each byte comes from its key instead
	/// of a fixed step.
	/// </summary>
	public static bool TryReplaceWithSegmentsIndex(byte[] buffer, StatusPair[] keys, byte[] coderawData, int coderawLength, out int index)
	{
		index = -1;
		if (coderawData.Length > coderawLength)
		{
			throw new MelreRixException(string.Format(ResourceCache.GetString(656750774), coderawData.Length, coderawLength));
		}
		var coderawResult = ByteSearch.PadToLength(coderawData, coderawLength);
		index = ByteSearch.IndexOfWithSegments(buffer, keys);
		if (index < 0)
		{
			return false;
		}
		if (!TryWriteWithSegments(buffer, index, keys, coderawResult))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Byte i is shifted by the sum of GetLevel over keys 0 to i-1. With levels 2, 0 and 3, bytes 0
	/// to 3 land at offsets +0, +3, +4 and +8. keys therefore needs at least one entry fewer than
	/// there are data bytes.
	/// </summary>
	public static bool TryWriteWithSegments(byte[] raw, int virtualOffset, StatusPair[] sequentialInplaceCode, byte[] coderawData)
	{
		if (virtualOffset < 0)
		{
			return false;
		}

		if (raw.Length < virtualOffset + coderawData.Length)
		{
			return false;
		}

		for (var i = 0; i < coderawData.Length; i++)
		{
			var relativePosition = 0;
			// The sum is rebuilt for every byte, so the cost grows with the square of the data
			// length.
			for (var j = 0; j < i; j++)
			{
				relativePosition += sequentialInplaceCode[j].GetLevel();
			}

			raw[virtualOffset + i + relativePosition] = coderawData[i];
		}

		return true;
	}
}
