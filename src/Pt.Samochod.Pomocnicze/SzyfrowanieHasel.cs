/*
 * Computes the MD5 hash of a password and returns it as uppercase hexadecimal text.
 */
using System.Security.Cryptography;
using System.Text;

namespace Pt.Samochod.Pomocnicze
{
  public class SzyfrowanieHasel
  {
    public static string EncodePassword(string originalPassword)
    {
      byte[] bin, bout;
      MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

      bin = Encoding.Default.GetBytes(originalPassword);
      bout = md5.ComputeHash(bin);

      StringBuilder strPass = new StringBuilder();
      for (int i = 0; i < bout.Length; i++)
      {
        // X2 writes each byte as two uppercase hex digits, so byte 10 becomes "0A" and the 16-byte
        // digest becomes 32 characters.
        strPass.Append(bout[i].ToString("X2"));
      }

      return strPass.ToString();
    }
  }
}
