/*
 * Loads and saves XmlSerializer objects from files or byte arrays. Readers are created with DTD
 * processing prohibited and no XmlResolver. The Try methods return false for a missing file or
 * null serializer and true only when deserialization produced a non-null object. Deserialization
 * exceptions are rethrown to the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

internal sealed class XmlFileSerializer
{
	public static bool TryLoadFromFile(string file, XmlSerializer xmlSerializer, out object dataObject)
	{
		dataObject = null;
		if (!File.Exists(file))
		{
			return false;
		}

		var stream = new StreamReader(file);
		try
		{
			using (var reader = XmlReader.Create(stream, CreateReaderSettings()))
			{
				dataObject = xmlSerializer.Deserialize(reader);
			}
		}
#pragma warning disable 168
		catch (Exception ex)
#pragma warning restore 168
		{
			throw;
		}
		finally
		{
			stream.Dispose();
		}

		// A document that deserializes to null counts as a failure.
		return dataObject != null;
	}

	public static bool TryLoadFromBytes(byte[] data, XmlSerializer xmlSerializer, out object dataObject)
	{
		dataObject = null;
		if (xmlSerializer == null)
		{
			return false;
		}

		var fileStream = new MemoryStream(data, 0, data.Length);
		try
		{
			using (var reader = XmlReader.Create(fileStream, CreateReaderSettings()))
			{
				dataObject = xmlSerializer.Deserialize(reader);
			}
		}
#pragma warning disable 168
		catch (Exception ex)
#pragma warning restore 168
		{
			throw;
		}
		finally
		{
			fileStream.Dispose();
		}

		return dataObject != null;
	}

	public static object LoadFromBytes(byte[] data, XmlSerializer xmlSerializer)
	{
		object dataObject;
		// Folds the false result into null, so a null return cannot be told apart from a null
		// serializer or a null object.
		return !TryLoadFromBytes(data, xmlSerializer, out dataObject) ? null : dataObject;
	}

	public static byte[] SerializeToBytes(XmlSerializer xmlSerializer, object dataObject)
	{
		if (xmlSerializer == null)
		{
			return null;
		}

		byte[] bytes;
		using (var stream = new MemoryStream())
		{
			xmlSerializer.Serialize(stream, dataObject);
			stream.Seek(0, SeekOrigin.Begin);

			bytes = stream.ToArray();
		}

		return bytes;
	}

	public static bool SaveToFile(string file, XmlSerializer xmlSerializer, object dataObject)
	{
		if (xmlSerializer == null)
		{
			return false;
		}

		// StreamWriter creates the file or overwrites an existing one; serialization errors still
		// propagate after the writer is disposed.
		var sw = new StreamWriter(file);
		try
		{
			xmlSerializer.Serialize(sw, dataObject);
		}
		finally
		{
			sw.Dispose();
		}

		return true;
	}

	private static XmlReaderSettings CreateReaderSettings()
	{
		return new XmlReaderSettings
		{
			DtdProcessing = DtdProcessing.Prohibit,
			XmlResolver = null
		};
	}
}
