using System.IO;
using System.Linq;

namespace Talmevel.Shared.Helpers
{
	public class HashHelpers
	{
		/// <summary>
		/// Computes the hash of the file's full data stream
		/// </summary>
		static public byte[] GetHashBytesForFile(string filename)
		{
			// Hashes the whole file from the start, giving 16 bytes.
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			using (Stream fileStream = File.OpenRead(filename))
			{
				byte[] hash = md5.ComputeHash(fileStream);

				return hash;
			}
		}

		/// <summary>
		/// Given an hash return a wrapped string for the eTag hash value. Azure specific.
		/// </summary>
		static public string ConvertMd5ToETag(byte[] hash)
		{
			// Lowercase hex in double quotes: 16 bytes give 32 characters plus the quotes.
			string md5FromHash = Hexify(hash);

			return string.Format("\"{0}\"", md5FromHash);
		}

		static public string Hexify(byte[] bytes)
		{
			System.Text.StringBuilder hex = new System.Text.StringBuilder();
			foreach (byte di in bytes)
			{
				hex.Append(di.ToString("x2"));
			}
			return hex.ToString();
		}
	}
}
