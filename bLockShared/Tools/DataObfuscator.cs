namespace bLockShared.Tools
{
    /// <summary>
    /// The invitation file's format: every byte XOR a fixed key, so the same call turns a file into its
    /// content and its content into a file.
    /// </summary>
    public class DataObfuscator
    {
        private static readonly byte[] Key = "bLockShared.Invitation"u8.ToArray();

        public static byte[] Deobfuscate(byte[] data)
        {
            var result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ Key[i % Key.Length]);
            }

            return result;
        }
    }
}
