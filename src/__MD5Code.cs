using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The MD5 of a text as lowercase hex; PlayerPrefs keys take this form.
/// </summary>
public static class __MD5Code
{
    public static string Encode(string text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder hex = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
            hex.Append(hash[i].ToString("x2"));
        return hex.ToString();
    }
}
