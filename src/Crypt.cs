/*
 * Turns text into Base64 AES-128-CBC ciphertext with PKCS7 padding under a fixed key and IV.
 * AppliDataTransmission uses it on the data it sends.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// サーバーへ送るデータの暗号化.
/// AES-128-CBC (PKCS7) で UTF-8 のバイト列を暗号化し、Base64 で返す.
/// </summary>
public static class Crypt {

    // 暗号キー (16バイト).
    private const string KEY = "kT9wQ2mZ4xR7pL1v";
    // 初期化ベクトル (16バイト).
    private const string IV = "s8Hn3Jd6Fb0Yc5Ge";


    /// <summary>
    /// 文字列を暗号化する.
    /// </summary>
    public static string Encrypt(string text) {
        // A null text is encrypted as empty text instead of throwing.
        byte[] src = Encoding.UTF8.GetBytes(text ?? string.Empty);

        using (Aes aes = Aes.Create()) {
            aes.KeySize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // Each string must give exactly 16 bytes in UTF-8: the key to match 128 bits and the
            // IV to match the AES block size.
            aes.Key = Encoding.UTF8.GetBytes(KEY);
            aes.IV = Encoding.UTF8.GetBytes(IV);

            // 暗号化してBase64にする.
            using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
                byte[] dest = encryptor.TransformFinalBlock(src, 0, src.Length);
                return Convert.ToBase64String(dest);
            }
        }
    }

}
