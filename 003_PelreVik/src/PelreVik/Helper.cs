using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace PelreVik
{
	public class Helper
	{
		public static ushort GetCRC (byte [] bytes)
		{
			int crc = 0x8080;

			for (int j = 0; j < bytes.Length; j++) {
				ushort mask = 0x80;

				for (int i = 0; i < 8; i++) {
					bool MSB = ((crc & 32768) == 32768);

					// shift left until high bit - equivalent of crc = crc * 2
					crc <<= 1;

					if (((bytes [j] & mask) ^ 255) != 255)  //XOR the message bit and CRC high bit
						crc++;

					if (MSB)
						crc ^= 0x8005; //XOR the x^15 + x^2 + 1 polynomial With carry

					mask >>= 1;
				}
			}
			return (ushort)crc;
		}
		public static string CRCtoString (ushort crc)
		{
			return String.Format ("0x{0:x4}", crc);
		}

		/// Gets a list of Available COM Ports
		public static string [] GetAvailableComPorts ()
		{
			List<string> list = new List<string> ();
			RegistryKey regKey = Registry.LocalMachine.OpenSubKey ("HARDWARE\\DEVICEMAP\\SERIALCOMM");
			if (regKey == null)
				return list.ToArray ();
			string [] strNames = regKey.GetValueNames ();
			foreach (string s in strNames) {
				list.Add ((string)regKey.GetValue (s));
			}
			return list.ToArray ();
		}


		/// Converts an array of byte to an array of byte array with specified chunk size
		public static List<byte[]> Chunkify(List<byte> bytes, int size)
		{
			List<byte[]> list = new List<byte[]>();
			int numelements = (bytes.Count + size - 1) / size;

			for (int i=0; i<numelements; i++)
			{
				List<byte> chunk = new List<byte>();
				
				for (int j = 0; j < size; j++)
				{
					if ((i * size) + j == bytes.Count)
						break;

					chunk.Add(bytes[(i * size) + j]);
				}

				list.Add(chunk.ToArray());
			}

			return list;
		}

		/// Get total required time
		public static string GetTotalTime(int packetNumber, int interval)
		{
			TimeSpan total = TimeSpan.FromMilliseconds(packetNumber * interval);
			string result = total.Hours + ":" + total.Minutes + ":" + total.Seconds;
			return result.ToString();
		}
	}
}
