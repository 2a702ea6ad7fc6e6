/*
 * Computes a 16-bit CRC one bit at a time, starting from 0xFFFF and shifting right with the
 * reflected polynomial 0xA001, so an empty buffer returns 0xFFFF.
 */
using System;

namespace PridaDor.Services
{
	public static class Crc16
	{
		public static Int32 Calculate(Byte[] buffer)
		{
		    int crc = 0xFFFF;
			for (int i = 0, len = buffer.Length; i < len; i++)
			{
				crc ^= buffer[i];
				for (int j = 0; j < 8; j++)
				{
					if ((crc & 0x0001) == 1)
					{
						crc = (crc >> 1) ^ 0xA001;
					}
					else
					{
						crc >>= 1;
					}
				}
			}
			return crc;
		}
	}
}
