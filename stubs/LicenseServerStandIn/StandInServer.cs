// Stand-in for the vendor's licensing server, which cannot be had here. It answers the client's
// encrypted requests with the project's own server half of the codec and the private key in
// server-key.b64. As a licence server stand-in it never grants: activation, registration,
// renewal, validation and unbinding are always refused, with a message built from the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Services.Encryption;
using SymmetricKey = PridaDor.Bo.Core.SymmetricKey;

public sealed class StandInServer
{
	private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	private readonly RsaKey _privateKey;
	private readonly string _updatesFile;
	private readonly HashSet<string> _subscribers = new HashSet<string>();
	private HttpListener _listener;
	private Uri _url;

	public StandInServer(string folder)
	{
		RsaService.ImportKeyFromFileBase64(Path.Combine(folder, "server-key.b64"), out _privateKey);
		_updatesFile = Path.Combine(folder, "updates.xml");
	}

	/// <summary>
	/// Answers posts to url (for example http://127.0.0.1:18650/itp/) until Stop.
	/// </summary>
	public void Start(string url)
	{
		_url = new Uri(url);
		_listener = new HttpListener();
		_listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
		_listener.Start();
		_listener.BeginGetContext(OnContext, null);
	}

	public void Stop()
	{
		_listener.Close();
	}

	private void OnContext(IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = _listener.EndGetContext(result);
			_listener.BeginGetContext(OnContext, null);
		}
		catch (Exception)
		{
			return;
		}
		using (var response = context.Response)
		{
			string body;
			using (var reader = new StreamReader(context.Request.InputStream))
			{
				body = reader.ReadToEnd();
			}
			var field = body.Split('&').Select(pair => pair.Split('=')).FirstOrDefault(pair => pair.Length == 2);
			RequestType type;
			byte[] answer = null;
			if (field != null && Enum.TryParse(WebUtility.UrlDecode(field[0]), out type))
			{
				answer = Answer(type, Convert.FromBase64String(WebUtility.UrlDecode(field[1])));
			}
			if (answer == null)
			{
				response.StatusCode = 400;
				return;
			}
			response.OutputStream.Write(answer, 0, answer.Length);
		}
	}

	/// <summary>
	/// Turns a request certificate into a response certificate, as a vendor's offline page does.
	/// </summary>
	public bool AnswerCertificate(string requestFile, string responseFile)
	{
		var request = File.ReadAllBytes(requestFile);
		foreach (var type in new[] { RequestType.Activation, RequestType.Registration, RequestType.Renewal })
		{
			var answer = Answer(type, request);
			if (answer != null)
			{
				File.WriteAllBytes(responseFile, answer);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Decodes one enveloped request and gives the enveloped answer, or null when it cannot be read.
	/// </summary>
	public byte[] Answer(RequestType type, byte[] envelope)
	{
		byte[] wrappedKey, body;
		Guid versionId;
		object sessionKey, request;
		if (!MessageEnvelopeCodec.TryDecodeIdentifiedEnvelope(type, envelope, out wrappedKey, out body, out versionId)
			|| !KeyWrapper.TryUnwrapKey(wrappedKey, _privateKey, out sessionKey)
			|| !EncryptedRequestCodec.TryDecryptRequest(type, body, (SymmetricKey)sessionKey, out request))
		{
			return null;
		}
		var clientKey = ((RequestBase)request).ClientRsaPublicKey;
		var responseKey = new RijndaelService().Key;
		var responseBody = EncryptedRequestCodec.EncryptResponse(type, Respond(type, request), responseKey);
		return MessageEnvelopeCodec.EncodeEnvelope(type, KeyWrapper.WrapKey(responseKey, clientKey), responseBody);
	}

	private object Respond(RequestType type, object request)
	{
		switch (type)
		{
			case RequestType.Activation:
				var activation = (ActivationRequest)request;
				return new ActivationResponse(string.Format("No trial is granted by the licensing stand-in ({0}, {1} binding codes).",
					activation.PlatformBindings.PlatformType, Count(activation.PlatformBindings)), ActivationResponseCode.NoTrialPeriod);
			case RequestType.Registration:
				var registration = (RegistrationRequest)request;
				return new RegistrationResponse(string.Format("Licence code {0} is not known to the licensing stand-in ({1} binding codes).",
					registration.LicenseCode, Count(registration.PlatformBindings)), RegistrationResponseCode.LicenseIsNotAvailable);
			case RequestType.Renewal:
				var renewal = (RenewalRequest)request;
				return new RenewalResponse(string.Format("Renewal code {0} for licence code {1} is not known to the licensing stand-in.",
					renewal.RenewalCode, renewal.LicenseCode), RenewalResponseCode.RenewalIsNotAvailable);
			case RequestType.LicenseValidation:
				var validation = (LicenseValidationRequest)request;
				return new LicenseValidationResponse(string.Format("Licence code {0} is not known to the licensing stand-in.",
					validation.LicenseCode), LicenseValidationResponseCode.LicenseIsNotAvailable);
			case RequestType.UnbindManyHardware:
				var unbind = (UnbindManyHardwareRequest)request;
				var platforms = unbind.PlatformsBindings ?? new PlatformBindings[0];
				return new UnbindManyHardwareResponse(string.Empty, platforms.Select((platform, index) => new UnbindHardwareResult(
					string.Format("Licence code {0} has no machine {1} of {2} bound by the licensing stand-in.", unbind.LicenseCode, index + 1, platforms.Length),
					UnbindHardwareResponseCode.LicenseNotFound)).ToArray());
			case RequestType.GetRemoteServices:
				return new RemoteServicesResponse(string.Empty, new RemoteServices
				{
					LicenseServices = new[] { new LicenseService { Version = 1, RelativeUrl = _url.AbsolutePath } },
					LicenseServers = new[] { new LicenseServer { Id = 1, Version = 1, Host = _url.GetLeftPart(UriPartial.Authority) } }
				});
			case RequestType.CheckUpdates:
				ProductUpdateInfo[] updates;
				using (var file = File.OpenRead(_updatesFile))
				{
					updates = (ProductUpdateInfo[])new XmlSerializer(typeof(ProductUpdateInfo[])).Deserialize(file);
				}
				return new CheckUpdatesResponse(string.Format("{0} versions published.", updates.Length), CheckUpdatesResponseCode.Ok)
				{
					ProductUpdates = updates,
					NextAllowedCheckUtc = DateTime.UtcNow.Date.AddDays(1)
				};
			default:
				var email = ((SubscribeForNewsRequest)request).Email;
				if (email == null || !EmailPattern.IsMatch(email))
					return new SubscribeForNewsResponse(email + " is not an e-mail address.", SubscribeForNewsResponseCode.WrongEmail);
				lock (_subscribers)
				{
					if (!_subscribers.Add(email))
						return new SubscribeForNewsResponse(email + " is subscribed already.", SubscribeForNewsResponseCode.AlreadySubscribed);
				}
				return new SubscribeForNewsResponse(email + " is subscribed.", SubscribeForNewsResponseCode.Ok);
		}
	}

	private static int Count(PlatformBindings bindings)
	{
		return bindings == null || bindings.BindingCodes == null ? 0 : bindings.BindingCodes.Length;
	}
}
