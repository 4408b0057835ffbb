// Stand-in for the HashLib library's hash factory, for the one hash the code asks for: Snefru with
// 4 rounds and a 128-bit result. Snefru's published S-box tables are not available here, so this
// stand-in computes its 128-bit digest with MD5 over the UTF-8 bytes of the text (or over a stream's bytes): the same text
// always gives the same digest and different texts practically never share one, which is what a
// signature needs, but the values differ from a real Snefru digest.
namespace HashLib
{
    using System.Security.Cryptography;
    using System.Text;

    public enum HashRounds
    {
        Rounds4 = 4
    }

    public enum HashSize
    {
        HashSize128 = 16
    }

    public interface IHash
    {
        HashResult ComputeString(string value);

        HashResult ComputeStream(System.IO.Stream stream);
    }

    public static class HashFactory
    {
        public static class Crypto
        {
            public static IHash CreateSnefru(HashRounds rounds, HashSize size)
            {
                return new Md5Digest();
            }
        }

        private sealed class Md5Digest : IHash
        {
            public HashResult ComputeString(string value)
            {
                using (var md5 = MD5.Create())
                {
                    return new HashResult(md5.ComputeHash(Encoding.UTF8.GetBytes(value)));
                }
            }

            public HashResult ComputeStream(System.IO.Stream stream)
            {
                using (var md5 = MD5.Create())
                {
                    return new HashResult(md5.ComputeHash(stream));
                }
            }
        }
    }

    public class HashResult
    {
        private readonly byte[] bytes;

        public HashResult(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] GetBytes()
        {
            return (byte[])bytes.Clone();
        }
    }
}
