using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using PridaDor.Bo.Core;

/// <summary>
/// Posts form fields to one URL through the user's proxy settings and reads the answer.
/// </summary>
internal sealed class HttpPostClient
{
	private readonly ProxySettings _proxySettings;
	private string _url;
	private HttpWebResponse _response;

	public HttpPostClient(ProxySettings proxySettings)
	{
		_proxySettings = proxySettings;
	}

	public void SetUrl(string url)
	{
		_url = url;
	}

	/// <summary>
	/// Sends the fields URL-encoded. False on any network or HTTP error.
	/// </summary>
	public bool TryPost(List<KeyValuePair<string, string>> form, string userAgent)
	{
		try
		{
			var body = new StringBuilder();
			foreach (var field in form)
			{
				if (body.Length > 0)
					body.Append('&');
				body.Append(WebUtility.UrlEncode(field.Key)).Append('=').Append(WebUtility.UrlEncode(field.Value));
			}
			var bytes = Encoding.ASCII.GetBytes(body.ToString());

			var request = (HttpWebRequest)WebRequest.Create(_url);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.UserAgent = userAgent;
			request.Proxy = _proxySettings == null ? null : _proxySettings.ToWebProxy();
			request.ContentLength = bytes.Length;
			using (var stream = request.GetRequestStream())
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			_response = (HttpWebResponse)request.GetResponse();
			return _response.StatusCode == HttpStatusCode.OK;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Reads at most maxBytes of the body of the last successful post.
	/// </summary>
	public bool TryReadResponse(int maxBytes, out byte[] body, out Encoding encoding)
	{
		body = null;
		encoding = null;
		if (_response == null)
			return false;
		try
		{
			encoding = string.IsNullOrEmpty(_response.CharacterSet) ? Encoding.Default : Encoding.GetEncoding(_response.CharacterSet);
			using (_response)
			using (var stream = _response.GetResponseStream())
			using (var memory = new MemoryStream())
			{
				var buffer = new byte[4096];
				int read;
				while (memory.Length < maxBytes && (read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, maxBytes - memory.Length))) > 0)
				{
					memory.Write(buffer, 0, read);
				}
				body = memory.ToArray();
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
