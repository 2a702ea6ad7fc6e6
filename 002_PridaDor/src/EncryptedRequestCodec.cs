/*
 * Encrypts and decrypts the XML bodies of licensing requests and responses. To encrypt, an object
 * is XML-serialized with a serializer picked by RequestType and then encrypted with
 * RijndaelService under a SymmetricKey; decryption runs the same steps in reverse. Requests and
 * responses use separate lookup methods, and both fall back to the activation serializers for
 * unlisted types. The serializers are built once in the nested static class and shared by all
 * calls. The decrypt path reports every failure as false, while the encrypt path returns null only
 * for null inputs and lets other exceptions propagate.
 */
using System;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Request;
using PridaDor.Services.Encryption;
using System.Xml.Serialization;

internal sealed class EncryptedRequestCodec
{
	public EncryptedRequestCodec() { }

	/// <summary>
	/// Decrypts a request body for the given type. On success obj holds the deserialized request;
	/// on failure it stays null.
	/// </summary>
	public static Boolean TryDecryptRequest(RequestType type, Byte[] bytes, SymmetricKey key, out Object obj)
	{
		return TryParseRequestMessage(GetSerializer(type), bytes, key, out obj);
	}

	/// <summary>
	/// Same as TryDecryptRequest, but uses the response serializer for the type, so obj is a
	/// response object.
	/// </summary>
	public static Boolean TryDecryptResponse(RequestType type, Byte[] bytes, SymmetricKey key, out Object obj)
	{
		return TryParseRequestMessage(GetSerializerResponse(type), bytes, key, out obj);
	}

	/// <summary>
	/// Returns false when bytes or key is null, or when decryption or XML loading throws. Catching
	/// every exception means a wrong key, corrupt cipher text and malformed XML all look the same
	/// to the caller.
	/// </summary>
	internal static Boolean TryParseRequestMessage(XmlSerializer serializer, Byte[] bytes, SymmetricKey key, out Object obj)
	{
		obj = null;

		if (bytes == null)
			return false;

		if (key == null)
			return false;

		try
		{
			RijndaelService encryptor = new RijndaelService(key);
			Byte[] decrypted = encryptor.Decrypt(bytes);

			// obj is only assigned once LoadFromBytes returns, so a throw in either step leaves it
			// null.
			obj = XmlFileSerializer.LoadFromBytes(decrypted, serializer);
		}
		catch (Exception)
		{
			return false;
		}

		return true;
	}

	public static Byte[] EncryptRequest(RequestType type, Object request, SymmetricKey key)
	{
		return CreateRequestMessage(GetSerializer(type), request, key);
	}

	public static Byte[] EncryptResponse(RequestType type, Object response, SymmetricKey key)
	{
		return CreateRequestMessage(GetSerializerResponse(type), response, key);
	}

	/// <summary>
	/// Returns null for a null request or key. Unlike the parse path, exceptions from serialization
	/// or encryption are not caught here.
	/// </summary>
	internal static Byte[] CreateRequestMessage(XmlSerializer serializer, Object request, SymmetricKey key)
	{
		if (request == null)
			return null;

		if (key == null)
			return null;

		// Serialization comes before encryption; TryParseRequestMessage undoes these steps in the
		// opposite order.
		Byte[] serialized = XmlFileSerializer.SerializeToBytes(serializer, request);

		RijndaelService encryptor = new RijndaelService(key);
		return encryptor.Encrypt(serialized);
	}

	/// <summary>
	/// GetRemoteServices maps to the RequestBase serializer rather than a type of its own. Any type
	/// not listed here quietly gets the ActivationRequest serializer.
	/// </summary>
	private static XmlSerializer GetSerializer(RequestType type)
	{
		switch (type)
		{
			case RequestType.Activation:
				return Serializers.activationRequestSerializer;
			case RequestType.Registration:
				return Serializers.registrationRequestSerializer;
			case RequestType.Renewal:
				return Serializers.renewalRequestSerializer;
			case RequestType.LicenseValidation:
				return Serializers.licenseValidationRequestSerializer;
			case RequestType.GetRemoteServices:
				return Serializers.requestBaseSerializer;
			case RequestType.CheckUpdates:
				return Serializers.checkUpdatesRequestSerializer;
			case RequestType.SubscribeForNews:
				return Serializers.subscribeForNewsRequestSerializer;
			case RequestType.UnbindManyHardware:
				return Serializers.unbindManyHardwareRequestSerializer;
			default:
				return Serializers.activationRequestSerializer;
		}
	}

	/// <summary>
	/// Each listed request type has its own response serializer here, including GetRemoteServices.
	/// Unlisted types fall back to the activation response serializer.
	/// </summary>
	private static XmlSerializer GetSerializerResponse(RequestType type)
	{
		switch (type)
		{
			case RequestType.Activation:
				return Serializers.activationResponseSerializer;
			case RequestType.Registration:
				return Serializers.registrationResponseSerializer;
			case RequestType.Renewal:
				return Serializers.renewalResponseSerializer;
			case RequestType.LicenseValidation:
				return Serializers.licenseValidationResponseSerializer;
			case RequestType.GetRemoteServices:
				return Serializers.remoteServicesResponseSerializer;
			case RequestType.CheckUpdates:
				return Serializers.checkUpdatesResponseSerializer;
			case RequestType.SubscribeForNews:
				return Serializers.subscribeForNewsResponseSerializer;
			case RequestType.UnbindManyHardware:
				return Serializers.unbindManyHardwareResponseSerializer;
			default:
				return Serializers.activationResponseSerializer;
		}
	}

	/// <summary>
	/// Static readonly fields are initialized once, on first use of this class. FromTypes with a
	/// one-element array returns one serializer, taken with [0].
	/// </summary>
	private static class Serializers
	{
		public static readonly XmlSerializer activationRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(ActivationRequest) })[0];
		public static readonly XmlSerializer activationResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.ActivationResponse) })[0];
		public static readonly XmlSerializer registrationRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(RegistrationRequest) })[0];
		public static readonly XmlSerializer registrationResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.RegistrationResponse) })[0];
		public static readonly XmlSerializer renewalRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(RenewalRequest) })[0];
		public static readonly XmlSerializer renewalResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.RenewalResponse) })[0];
		public static readonly XmlSerializer licenseValidationRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(LicenseValidationRequest) })[0];
		public static readonly XmlSerializer licenseValidationResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.LicenseValidationResponse) })[0];
		public static readonly XmlSerializer requestBaseSerializer = XmlSerializer.FromTypes(new[] { typeof(RequestBase) })[0];
		public static readonly XmlSerializer remoteServicesResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.RemoteServicesResponse) })[0];
		public static readonly XmlSerializer checkUpdatesRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(CheckUpdatesRequest) })[0];
		public static readonly XmlSerializer checkUpdatesResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.CheckUpdatesResponse) })[0];
		public static readonly XmlSerializer subscribeForNewsRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(SubscribeForNewsRequest) })[0];
		public static readonly XmlSerializer subscribeForNewsResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.SubscribeForNewsResponse) })[0];
		public static readonly XmlSerializer unbindManyHardwareRequestSerializer = XmlSerializer.FromTypes(new[] { typeof(UnbindManyHardwareRequest) })[0];
		public static readonly XmlSerializer unbindManyHardwareResponseSerializer = XmlSerializer.FromTypes(new[] { typeof(PridaDor.Bo.Core.Response.UnbindManyHardwareResponse) })[0];
	}
}
