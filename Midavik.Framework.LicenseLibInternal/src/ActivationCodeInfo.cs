/*
 * Converts between an activation hash plus date and a 32-byte code, which holds a fixed four-byte
 * header, the date as little-endian decimal yyyymmdd, the hash from offset 8, and a little-endian
 * check value in bytes 28 to 31. Unpacking rejects a wrong header, or a check value that disagrees
 * with one recomputed from the decoded fields.
 */
using System;
using System.Runtime.Serialization;

namespace Midavik.Framework.LicenseLibInternal
{
	public class ActivationCodeInfo
	{
		// ReSharper disable once InconsistentNaming
		static readonly int _bufferSize = 32;


		byte[] _sha;
		DateTime _activationDate;
		uint _crc;
		byte[] _bytes;


		public ActivationCodeInfo(byte[] sha, DateTime activationDate)
		{
			_sha = sha;
			_activationDate = activationDate;
			// The check value must exist before PackToBytes runs, because it writes that value
			// into the last four bytes.
			_crc = EvalCRC();
			_bytes = PackToBytes();
		}

		public ActivationCodeInfo(byte[] bytes)
		{
			_bytes = bytes;
			UnpackFromBytes();
		}


		uint EvalCRC()
		{
			uint num = 0;
			// Even-index bytes weigh 7 and odd ones 9, so bytes {1,2} give 1*7+2*9 = 25, and the
			// date term for 2020-03-05 is 2020305, which is added times 9.
			for (int i = 0; i < _sha.Length; i++)
				num += (uint) (_sha[i]*(9*(i%2) + 7*((i + 1)%2)));

			uint secNum = (uint) (_activationDate.Year*1000 + _activationDate.Month*100 + _activationDate.Day);
			return num + 9*secNum;
		}

		byte[] PackToBytes()
		{
			var buf = new byte[_bufferSize];
			for (int i = 0; i < buf.Length; i++)
				buf[i] = 0x00;

			buf[0] = 0x7F;
			buf[1] = 0x12;
			buf[2] = 0xE3;
			buf[3] = 0x04;

			// For 2020-03-05 this is 20200305, stored low byte first in bytes 4 to 7.
			uint date = (uint) (_activationDate.Year*10000 + _activationDate.Month*100 + _activationDate.Day);
			buf[4] = (byte) date;
			buf[5] = (byte) (date >> 8);
			buf[6] = (byte) (date >> 16);
			buf[7] = (byte) (date >> 24);

			Array.Copy(_sha, 0, buf, 8, _sha.Length);

			buf[28] = (byte) _crc;
			buf[29] = (byte) (_crc >> 8);
			buf[30] = (byte) (_crc >> 16);
			buf[31] = (byte) (_crc >> 24);

			return buf;
		}


		public uint CRC { get { return _crc; } }

		public byte[] GetBytes()
		{
			return _bytes;
		}

		public byte[] GetSha { get { return _sha; } }

		public DateTime ActivationDate { get { return _activationDate; } }


		void UnpackFromBytes()
		{
			if (_bytes[0] != 0x7F || _bytes[1] != 0x12 || _bytes[2] != 0xE3 || _bytes[3] != 0x04)
				throw new InvalidActivationCodeException();

			uint date = (uint) ((((int) _bytes[7] << 24) | ((int) _bytes[6] << 16) | ((int) _bytes[5] << 8) | (int) _bytes[4]));
			// Splits yyyymmdd back, so 20200305 gives year 2020, month 3 and day 5.
			_activationDate = new DateTime((int) (date/10000), (int) ((date - (date/10000*10000))/100),
				(int) ((date - (date/10000*10000) - ((date - (date/10000*10000))/100*100))));

			_sha = new byte[20];
			Array.Copy(_bytes, 8, _sha, 0, 20);

			_crc = (uint) ((((int) _bytes[31] << 24) | ((int) _bytes[30] << 16) | ((int) _bytes[29] << 8) |
			                (int) _bytes[28]));

			if (EvalCRC() != _crc)
				throw new InvalidActivationCodeException();
		}


		/// <summary>
		/// Thrown by unpacking on a bad header or check value.
		/// </summary>
		public class InvalidActivationCodeException : Exception
		{
			public InvalidActivationCodeException() {}

			public InvalidActivationCodeException(string message) : base(message) {}

			public InvalidActivationCodeException(string message, Exception innerException)
				: base(message, innerException) {}

			public InvalidActivationCodeException(SerializationInfo info, StreamingContext context)
				: base(info, context) {}
		}
	}
}
