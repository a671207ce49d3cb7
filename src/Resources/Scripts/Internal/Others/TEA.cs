/*
 * Encrypt and Decrypt are exact inverses: Decrypt runs the rounds backwards from the final sum,
 * then reads the length prefix to cut off the padding. Each 8-byte block is enciphered on its own
 * with the fixed key, so equal plain blocks at any position give equal cipher blocks. The two
 * helpers read and write words little-endian.
 */
using System;
using System.Text;

// Tiny Encryption Algorithm (32 rounds) over the UTF-8 bytes of a string, 8-byte blocks.
// Plain data = 4-byte length + bytes + zero padding; the cipher text is Base64.
public static class TEA
{
    const uint DELTA = 0x9E3779B9;
    static readonly uint[] KEY = { 0x5A435A6F, 0x6D626965, 0x53686F6F, 0x74657221 };

    public static string Encrypt(string plain)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(plain ?? string.Empty);
        // Rounds 4 + length up to a multiple of 8: a 5-byte string gives (4+5+7)/8*8 = 16 bytes,
        // and an empty string gives 8.
        byte[] data = new byte[(4 + bytes.Length + 7) / 8 * 8];
        WriteUInt(data, 0, (uint)bytes.Length);
        Buffer.BlockCopy(bytes, 0, data, 4, bytes.Length);
        for (int i = 0; i < data.Length; i += 8) {
            uint v0 = ReadUInt(data, i);
            uint v1 = ReadUInt(data, i + 4);
            uint sum = 0;
            for (int r = 0; r < 32; r++) {
                sum += DELTA;
                v0 += ((v1 << 4) + KEY[0]) ^ (v1 + sum) ^ ((v1 >> 5) + KEY[1]);
                v1 += ((v0 << 4) + KEY[2]) ^ (v0 + sum) ^ ((v0 >> 5) + KEY[3]);
            }
            WriteUInt(data, i, v0);
            WriteUInt(data, i + 4, v1);
        }
        return Convert.ToBase64String(data);
    }

    public static string Decrypt(string cipher)
    {
        if (string.IsNullOrEmpty(cipher)) {
            return string.Empty;
        }
        byte[] data = Convert.FromBase64String(cipher);
        if (data.Length == 0 || data.Length % 8 != 0) {
            throw new FormatException("TEA: cipher text is not a whole number of blocks");
        }
        for (int i = 0; i < data.Length; i += 8) {
            uint v0 = ReadUInt(data, i);
            uint v1 = ReadUInt(data, i + 4);
            // DELTA * 32 wraps mod 2^32 to the sum that encryption reaches after its last round.
            // Without unchecked, the overflowing constant product would not compile.
            uint sum = unchecked(DELTA * 32);
            for (int r = 0; r < 32; r++) {
                v1 -= ((v0 << 4) + KEY[2]) ^ (v0 + sum) ^ ((v0 >> 5) + KEY[3]);
                v0 -= ((v1 << 4) + KEY[0]) ^ (v1 + sum) ^ ((v1 >> 5) + KEY[1]);
                sum -= DELTA;
            }
            WriteUInt(data, i, v0);
            WriteUInt(data, i + 4, v1);
        }
        uint length = ReadUInt(data, 0);
        // With a wrong key the decrypted prefix is effectively random and usually exceeds the
        // data, so it is caught here; not every damaged text is caught.
        if (length > data.Length - 4) {
            throw new FormatException("TEA: wrong key or damaged cipher text");
        }
        return Encoding.UTF8.GetString(data, 4, (int)length);
    }

    static uint ReadUInt(byte[] b, int i)
    {
        // The shift by 24 can set the int's sign bit, and the cast to uint keeps that bit pattern.
        return (uint)(b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24);
    }

    static void WriteUInt(byte[] b, int i, uint v)
    {
        b[i] = (byte)v;
        b[i + 1] = (byte)(v >> 8);
        b[i + 2] = (byte)(v >> 16);
        b[i + 3] = (byte)(v >> 24);
    }
}
