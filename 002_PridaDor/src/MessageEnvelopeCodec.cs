/*
 * Packs an encrypted body and a wrapped key into a fixed struct envelope, marshals that struct to
 * bytes and Base64-encodes them, then turns the Base64 text into bytes with Encoding.Default.
 * Decoding reverses each step and then validates the envelope. There are two envelope shapes:
 * Envelope, stamped with the response message code for a request type, and IdentifiedEnvelope,
 * which adds a project id and carries the request message code. The field names do not match what
 * they hold: EncryptedMessage holds the wrapped key, MD5Key holds the body, and HashMD5MessageKey
 * holds the MD5 of the body. Encoder and decoder must agree on the envelope shape and on the
 * request type.
 */
using System;
using System.Text;
using PridaDor.Bo;
using PridaDor.Services.Encryption;

/// <summary>
/// Создание и разбор сообщений между сервером и клиентом.
/// </summary>
internal sealed class MessageEnvelopeCodec
{
	public MessageEnvelopeCodec() { }

	/// <summary>
	/// Version is always written as 1 and is never checked when decoding. The message type comes
	/// from CreateMessageType, so TryDecodeEnvelope called with the same type accepts the result.
	/// </summary>
	public static Byte[] EncodeEnvelope(RequestType type, Byte[] wrappedKey, Byte[] body)
	{
		Envelope message = new Envelope
		{
			SystemMessageType = (Int32)CreateMessageType(type),
			Version = 1,
			EncryptedMessage = Convert.ToBase64String(wrappedKey),
			MD5Key = Convert.ToBase64String(body),
			HashMD5MessageKey = Md5Service.GetHash(body),
		};

		return SerializeSystemMessageToBase64(message);
	}

	/// <summary>
	/// Returns false with both outputs null if the input is null, the Base64 is invalid,
	/// unmarshalling fails or returns null, or validation fails.
	/// </summary>
	public static Boolean TryDecodeEnvelope(RequestType type, Byte[] bytes, out Byte[] wrappedKey, out Byte[] body)
	{
		wrappedKey = null;
		body = null;

		if (bytes == null)
			return false;

		Envelope systemMessage;
		try
		{
			String asText = Encoding.Default.GetString(bytes);
			Byte[] converted = Convert.FromBase64String(asText);

			Object obj = StructMarshaller.BytesToStructure(converted, typeof(Envelope));

			if (obj == null)
				return false;

			systemMessage = (Envelope)obj;
		}
		catch (Exception)
		{
			return false;
		}

		// Validation runs before the wrapped key is decoded, so a rejected envelope leaves both
		// outputs null.
		if (!CorrectAndEqual(systemMessage, type))
			return false;

		try
		{
			// CorrectAndEqual does not check EncryptedMessage, so decoding it needs its own guard.
			// An empty string decodes to an empty array and is accepted.
			wrappedKey = Convert.FromBase64String(systemMessage.EncryptedMessage);
		}
		catch (Exception)
		{
			return false;
		}
		// This decode needs no guard: CorrectAndEqual has already decoded the same string
		// successfully.
		body = Convert.FromBase64String(systemMessage.MD5Key);

		return true;
	}

	/// <summary>
	/// Checks run cheapest first: the two strings must be non-empty, then the message code must
	/// match, then the body must decode from Base64, and finally its MD5 must equal the stored
	/// hash.
	/// </summary>
	private static Boolean CorrectAndEqual(Envelope message, RequestType type)
	{
		if (String.IsNullOrEmpty(message.MD5Key))
			return false;

		if (String.IsNullOrEmpty(message.HashMD5MessageKey))
			return false;

		// For example, RequestType.Renewal expects MessageType.RenewalResponse, compared as an
		// Int32.
		MessageType expected = CreateMessageType(type);
		if (message.SystemMessageType != (Int32)expected)
			return false;

		Byte[] body;
		try
		{
			body = Convert.FromBase64String(message.MD5Key);
		}
		catch (Exception)
		{
			return false;
		}

		// The hash covers only the body. The wrapped key in EncryptedMessage is not covered by it.
		if (!Md5Service.IsEqual(body, message.HashMD5MessageKey))
			return false;

		return true;
	}

	/// <summary>
	/// Marshals the struct to bytes, encodes them as Base64 text, and converts that text to bytes
	/// with Encoding.Default, which TryDecodeEnvelope reverses.
	/// </summary>
	private static Byte[] SerializeSystemMessageToBase64(Envelope message)
	{
		String asText = Convert.ToBase64String(StructMarshaller.StructureToBytes(message));
		return Encoding.Default.GetBytes(asText);
	}

	/// <summary>
	/// Maps each request type to its response message code. Unlisted values become
	/// ActivationResponse.
	/// </summary>
	private static MessageType CreateMessageType(RequestType type)
	{
		switch (type)
		{
			case RequestType.Activation:
				return MessageType.ActivationResponse;
			case RequestType.Registration:
				return MessageType.RegistrationResponse;
			case RequestType.Renewal:
				return MessageType.RenewalResponse;
			case RequestType.LicenseValidation:
				return MessageType.LicenseValidationResponse;
			case RequestType.GetRemoteServices:
				return MessageType.GetRemoteServicesResponse;
			case RequestType.CheckUpdates:
				return MessageType.CheckUpdatesResponse;
			case RequestType.SubscribeForNews:
				return MessageType.SubscribeForNewsResponse;
			case RequestType.UnbindManyHardware:
				return MessageType.UnbindManyHardwareResponse;
			default:
				return MessageType.ActivationResponse;
		}
	}

	/// <summary>
	/// Like EncodeEnvelope, but uses the request message code and stores projectId as text produced
	/// by Guid.ToString.
	/// </summary>
	public static Byte[] EncodeIdentifiedEnvelope(RequestType type, Byte[] wrappedKey, Byte[] body, Guid projectId)
	{
		IdentifiedEnvelope message = new IdentifiedEnvelope
		{
			SystemMessageType = (Int32)CreateRequestMessageType(type),
			Version = 1,
			ProjectId = projectId.ToString(),
			EncryptedMessage = Convert.ToBase64String(wrappedKey),
			MD5Key = Convert.ToBase64String(body),
			HashMD5MessageKey = Md5Service.GetHash(body),
		};

		return SerializeSystemMessageToBase64(message);
	}

	/// <summary>
	/// Returns false with all outputs at their null or Guid.Empty values when the input is null,
	/// cannot be unmarshalled, or fails validation.
	/// </summary>
	public static Boolean TryDecodeIdentifiedEnvelope(RequestType type, Byte[] bytes, out Byte[] wrappedKey, out Byte[] body, out Guid projectId)
	{
		wrappedKey = null;
		body = null;
		projectId = Guid.Empty;

		if (bytes == null)
			return false;

		IdentifiedEnvelope systemMessage;
		try
		{
			String asText = Encoding.Default.GetString(bytes);
			Byte[] converted = Convert.FromBase64String(asText);

			Object obj = StructMarshaller.BytesToStructure(converted, typeof(IdentifiedEnvelope));

			if (obj == null)
				return false;

			systemMessage = (IdentifiedEnvelope)obj;
		}
		catch (Exception)
		{
			return false;
		}

		if (!CorrectAndEqual(systemMessage, type))
			return false;

		// This cannot fail, since CorrectAndEqual has already parsed the string and rejected
		// Guid.Empty. Because projectId is set here, a later false return still leaves it filled.
		projectId = new Guid(systemMessage.ProjectId);
		try
		{
			wrappedKey = Convert.FromBase64String(systemMessage.EncryptedMessage);
		}
		catch (Exception)
		{
			return false;
		}
		body = Convert.FromBase64String(systemMessage.MD5Key);

		return true;
	}

	/// <summary>
	/// Applies the same checks as the Envelope overload, and also requires a ProjectId that parses
	/// as a non-empty Guid.
	/// </summary>
	private static Boolean CorrectAndEqual(IdentifiedEnvelope message, RequestType type)
	{
		if (String.IsNullOrEmpty(message.MD5Key))
			return false;

		if (String.IsNullOrEmpty(message.HashMD5MessageKey))
			return false;

		if (String.IsNullOrEmpty(message.ProjectId))
			return false;

		MessageType expected = CreateRequestMessageType(type);
		if (message.SystemMessageType != (Int32)expected)
			return false;

		Guid projectId;
		if (!Guid.TryParse(message.ProjectId, out projectId) || projectId == Guid.Empty)
			return false;

		Byte[] body;
		try
		{
			body = Convert.FromBase64String(message.MD5Key);
		}
		catch (Exception)
		{
			return false;
		}

		if (!Md5Service.IsEqual(body, message.HashMD5MessageKey))
			return false;

		return true;
	}

	private static Byte[] SerializeSystemMessageToBase64(IdentifiedEnvelope message)
	{
		String asText = Convert.ToBase64String(StructMarshaller.StructureToBytes(message));
		return Encoding.Default.GetBytes(asText);
	}

	/// <summary>
	/// Maps each request type to its request message code. Unlisted values become
	/// ActivationRequest.
	/// </summary>
	private static MessageType CreateRequestMessageType(RequestType type)
	{
		switch (type)
		{
			case RequestType.Activation:
				return MessageType.ActivationRequest;
			case RequestType.Registration:
				return MessageType.RegistrationRequest;
			case RequestType.Renewal:
				return MessageType.RenewalRequest;
			case RequestType.LicenseValidation:
				return MessageType.LicenseValidationRequest;
			case RequestType.UnbindManyHardware:
				return MessageType.UnbindManyHardwareRequest;
			case RequestType.GetRemoteServices:
				return MessageType.GetRemoteServicesRequest;
			case RequestType.CheckUpdates:
				return MessageType.CheckUpdatesRequest;
			case RequestType.SubscribeForNews:
				return MessageType.SubscribeForNewsRequest;
			default:
				return MessageType.ActivationRequest;
		}
	}
}
