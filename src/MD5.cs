using System.Text;

public static class MD5
{
	/// <summary>
	/// The MD5 hash of the text's UTF-8 bytes, as lower-case hex.
	/// </summary>
	public static string Md5Sum(string aText)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(aText));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash) hex.Append(b.ToString("x2"));
		return hex.ToString();
	}
}
