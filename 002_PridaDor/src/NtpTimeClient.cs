/*
 * Reads the current UTC time from an NTP server over UDP port 123. It sends one 48-byte client
 * packet and converts the server's transmit timestamp from seconds since 1900.
 */
using System;
using System.Net;
using System.Net.Sockets;

internal sealed class NtpTimeClient
{
	private readonly string _host;

	public NtpTimeClient(string host)
	{
		_host = host;
	}

	public DateTime GetNetworkTime()
	{
		const byte leapIndicator = 0;
		const byte versionNumber = 3;
		const byte mode = 3;

		var ntpData = new byte[48];
		// The fields combine to 0*64 + 3*8 + 3 = 27, meaning no leap warning, version 3 and client
		// mode.
		ntpData[0] = (byte) ((leapIndicator << 6) + (versionNumber << 3) + mode);

		// Only the first resolved address is tried; the socket takes its address family.
		var addresses = Dns.GetHostEntry(_host).AddressList;
		var ipEndPoint = new IPEndPoint(addresses[0], 123);
		Socket socket;
		using (socket = new Socket(ipEndPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
		{
			socket.Connect(ipEndPoint);
			// Receive waits up to 3000 ms and throws a SocketException on timeout.
			socket.ReceiveTimeout = 3000;
			socket.Send(ntpData);
			socket.Receive(ntpData);
			socket.Close();
		}

		//Offset to get to the "Transmit Timestamp" field 
		const byte serverReplyTime = 40;

		//Get the seconds part 
		ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

		//Get the seconds fraction 
		ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

		// NTP fields are big-endian, so the bytes read by BitConverter are swapped to get the
		// value on a little-endian host.
		ulong tmpintPart = SwapEndianness(intPart);
		fractPart = SwapEndianness(fractPart);
		// The fraction is in units of 1/2^32 second, so 0x80000000 adds 500 ms.
		var milliseconds = (tmpintPart * 1000) + ((fractPart * 1000) / 4294967296L);

		var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long) milliseconds);
		return networkDateTime;
	}

	private static uint SwapEndianness(ulong x)
	{
		return (uint)(((x & 0x000000ff) << 24) +
			((x & 0x0000ff00) << 8) +
			((x & 0x00ff0000) >> 8) +
			((x & 0xff000000) >> 24));
	}
}
