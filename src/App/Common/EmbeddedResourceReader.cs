/*
 * Decodes a resource stream whose first byte, bit-inverted, carries flags. Flag 2 decrypts the
 * rest with DES and flag 8 inflates the data. When neither is set, the bytes after the three-byte
 * header are returned unchanged. Both stages write into shared static buffers, so ReadResource
 * routes through ReadLocked, which holds syncRoot for the whole decode. The caller gets a fresh
 * array each time.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
using System.Globalization;

namespace App.Common
{
    internal class EmbeddedResourceReader
    {
        /// <summary>
        /// Guards decryptBuffer and inflateBuffer so that two decodes never write into them at the
        /// same time.
        /// </summary>
        static object syncRoot;

        /// <summary>
        /// Reused by every decode. DecodeStream empties it with SetLength(0) before writing, and
        /// callers get a ToArray copy, so a later call can't change an earlier result.
        /// </summary>
        static readonly MemoryStream decryptBuffer = null;
        static readonly MemoryStream inflateBuffer = null;

        static EmbeddedResourceReader()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        /// <summary>
        /// Reads the 16 hex digits after the token marker in the assembly's full name and returns
        /// them as 8 bytes in the order they are written. For example, "0123456789abcdef" gives 01
        /// 23 45 67 89 AB CD EF once the little-endian GetBytes output is reversed. It returns null
        /// when there is no marker, when the token is "null", or when parsing throws.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string fullname = assembly.FullName;
                int pubtokenpos = fullname.IndexOf("PublicKeyToken=");

                if (pubtokenpos < 0)
                {
                    pubtokenpos = fullname.IndexOf("publickeytoken=");

                    if (pubtokenpos < 0)
                        return null;
                }

                // Skips past the 15 characters of the marker itself.
                pubtokenpos += 15;

                if (fullname[pubtokenpos] == 'n' || fullname[pubtokenpos] == 'N')
                    return null;

                string strpubtoken = fullname.Substring(pubtokenpos, 16);
                long lpubtoken = Int64.Parse(strpubtoken, NumberStyles.HexNumber);
                byte[] r = BitConverter.GetBytes(lpubtoken);

                Array.Reverse(r);
                return r;
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Holds the lock across the whole decode, because DecodeStream clears and refills the
        /// shared static buffers.
        /// </summary>
        internal static byte[] ReadLocked(Stream input)
        {
            System.Threading.Monitor.Enter(syncRoot);
            try { return DecodeStream(97, input); }
            finally { System.Threading.Monitor.Exit(syncRoot); }
        }

        /// <summary>
        /// If the locked path raises HostProtectionException, the stream is decoded again with no
        /// lock taken.
        /// </summary>
        internal static byte[] ReadResource(long id, Stream input)
        {
            try { return ReadLocked(input); }
            catch (System.Security.HostProtectionException) { return DecodeStream(97, input); }
        }

        internal static byte[] DecodeStream(long id, Stream input)
        {
            Stream source = input;

            MemoryStream result = null;

            // An empty stream gives -1, which becomes 0xFFFF, which inverts to 0. In that case no
            // flag is set and an empty array comes back.
            ushort flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;

            // Consumes the two remaining header bytes, so the IV, the key or the payload starts at
            // offset 3.
            for (int i = 1; i < 3; i++)
                input.ReadByte();

            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] iv = new byte[8];
                input.Read(iv, 0, 8);

                des.IV = iv;

                byte[] key = new byte[8];
                input.Read(key, 0, 8);

                // A key of eight zero bytes is replaced by the executing assembly's public key
                // token.
                bool badkey = true;
                foreach (byte b in key)
                    if (b != 0)
                    {
                        badkey = false;
                        break;
                    }
                if (badkey)
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                des.Key = key;

                decryptBuffer.SetLength(0);

                ICryptoTransform decryptor = des.CreateDecryptor();

                int inputBlockSize = decryptor.InputBlockSize;

                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];

                // Decrypts whole blocks while more than one block's worth remains, leaving the
                // last block to TransformFinalBlock, which removes the padding. For example, with
                // position 19 and length 43, the loop runs at 19 and 27, stops at 35 because 35+8
                // is not less than 43, and the final call gets 8 bytes.
                int position = (int)input.Position;
                while (position + inputBlockSize < input.Length)
                {
                    input.Read(inputBlock, 0, inputBlockSize);

                    int transformed = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, transformed);

                    position += inputBlockSize;
                }
                input.Read(inputBlock, 0, (int)(input.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));

                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

                // Rewinds the decrypted data so the inflate step reads it from the start instead
                // of from the raw input.
                source = decryptBuffer;
                source.Position = 0;

                result = decryptBuffer;
            }

            if ((flags & 8) != 0)
            {
                try
                {
                    inflateBuffer.SetLength(0);

                    // Reads from the decrypted buffer when flag 2 was set, and otherwise from the
                    // raw input just past the header, in 1000-byte chunks until Read returns 0.
                    DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);

                    int chunkSize = 1000;

                    byte[] chunk = new byte[chunkSize];
                    int read;
                    do
                    {
                        read = inflater.Read(chunk, 0, chunkSize);

                        if (read > 0)
                            inflateBuffer.Write(chunk, 0, read);

                    } while (read > 0);

                    // Set only after the whole stream has inflated. If inflating throws, the
                    // exception is swallowed and the result keeps the decrypted data, or stays
                    // null.
                    result = inflateBuffer;
                }
                catch (System.Exception) { }
            }

            if (result != null)
                return result.ToArray();

            // Reached only when no flag produced a result. It returns whatever the input still
            // holds past its current position.
            byte[] remaining = new byte[input.Length - input.Position];
            input.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
