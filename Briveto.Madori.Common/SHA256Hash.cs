/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the digest as hexadecimal text.
 */
using System.Text;
using System.Security.Cryptography;

namespace Briveto.Madori.Common
{
    // utf8の文字列をハッシュ化
    public class SHA256Hash
    {
        public string GetSHA256Hash(string strOrg)
        {
            byte[] bts = Encoding.UTF8.GetBytes(strOrg);
            // SHA256クラスのインスタンスを作成
            SHA256Managed sha256 = new SHA256Managed();

            // ハッシュ値を求める
            byte[] hash = sha256.ComputeHash(bts);

            // 結果を出力
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 writes two uppercase digits per byte, so the 32-byte digest always gives 64
                // characters; a null input throws in GetBytes.
                sb.AppendFormat("{0:X2}", hash[i]);
            }
            return sb.ToString();
        }
    }
}
