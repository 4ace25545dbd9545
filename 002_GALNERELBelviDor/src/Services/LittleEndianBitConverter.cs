namespace GALNEREL.BelviDor.Services
{
    using System;
    using System.Linq;

    /// <summary>
    /// Enforces little endian data interpretation for serialization.
    /// </summary>
    public static class LittleEndianBitConverter
    {
        /// <summary>
        /// Converts bytes to an unsigned two-byte unsigned integer.
        /// </summary>
        /// <param name="value">An array with at least two bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>A UInt16 formed by two bytes beginning at startIndex.</returns>
        public static ushort ToUInt16(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Two bytes are needed from startIndex. Example: {0x34, 0x12} at index 0 reads as
            // 0x1234 on any platform.
            if (value.Length < startIndex + 2)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            // On big-endian hosts the slice is copied and reversed, so that BitConverter, which
            // follows host order, reads it from index 0.
            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToUInt16(value.Skip(startIndex).Take(2).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToUInt16(value, startIndex);
            }
        }

        /// <summary>
        /// Converts bytes to an unsigned four-byte unsigned integer.
        /// </summary>
        /// <param name="value">An array with at least four bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>A UInt32 formed by four bytes beginning at startIndex.</returns>
        public static uint ToUInt32(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Example: {0x78, 0x56, 0x34, 0x12} reads as 0x12345678.
            if (value.Length < startIndex + 4)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            // Same reversal as in ToUInt16, over four bytes.
            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToUInt32(value.Skip(startIndex).Take(4).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToUInt32(value, startIndex);
            }
        }

        /// <summary>
        /// Converts bytes to an unsigned eight-byte unsigned integer.
        /// </summary>
        /// <param name="value">An array with at least eight bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>A UInt64 formed by eight bytes beginning at startIndex.</returns>
        public static ulong ToUInt64(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Eight bytes are needed, and the byte at startIndex is the least significant.
            if (value.Length < startIndex + 8)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToUInt64(value.Skip(startIndex).Take(8).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToUInt64(value, startIndex);
            }
        }

        /// <summary>
        /// Converts bytes to signed two-byte signed integer.
        /// </summary>
        /// <param name="value">An array with at least two bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>An Int16 formed by two bytes beginning at startIndex.</returns>
        public static short ToInt16(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Example: {0xFE, 0xFF} reads as -2, because the top bit of the last byte is the sign.
            if (value.Length < startIndex + 2)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToInt16(value.Skip(startIndex).Take(2).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToInt16(value, startIndex);
            }
        }

        /// <summary>
        /// Converts bytes to signed four-byte signed integer.
        /// </summary>
        /// <param name="value">An array with at least four bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>An Int32 formed by four bytes beginning at startIndex.</returns>
        public static int ToInt32(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Example: {0xFF, 0xFF, 0xFF, 0x7F} reads as int.MaxValue.
            if (value.Length < startIndex + 4)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToInt32(value.Skip(startIndex).Take(4).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToInt32(value, startIndex);
            }
        }

        /// <summary>
        /// Converts bytes to signed eight-byte signed integer.
        /// </summary>
        /// <param name="value">An array with at least eight bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>An Int64 formed by eight bytes beginning at startIndex.</returns>
        public static long ToInt64(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Eight bytes are needed, with the sign in the top bit of the byte at startIndex + 7.
            if (value.Length < startIndex + 8)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToInt64(value.Skip(startIndex).Take(8).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToInt64(value, startIndex);
            }
        }

        /// <summary>
        /// Converts bytes to double number.
        /// </summary>
        /// <param name="value">An array with at least eight bytes.</param>
        /// <param name="startIndex">Start from this byte in the array.</param>
        /// <returns>A Double formed by eight bytes beginning at startIndex.</returns>
        public static double ToDouble(byte[] value, int startIndex = 0)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The eight IEEE 754 bytes are read least significant first, the same order
            // GetBytes(double) writes.
            if (value.Length < startIndex + 8)
            {
                throw new ArgumentException("Not enough data in byte array after startIndex to convert to requested type.", nameof(value));
            }

            // All eight bytes are reversed together, so the sign and exponent come from the last
            // byte of the input.
            if (!BitConverter.IsLittleEndian)
            {
                return BitConverter.ToDouble(value.Skip(startIndex).Take(8).Reverse().ToArray(), 0);
            }
            else
            {
                return BitConverter.ToDouble(value, startIndex);
            }
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(ushort value)
        {
            // Example: 0x1234 becomes {0x34, 0x12}. Each GetBytes overload is the inverse of the
            // matching To method.
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(uint value)
        {
            // Always four bytes, least significant first.
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(ulong value)
        {
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(short value)
        {
            // Example: -2 becomes {0xFE, 0xFF}.
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(int value)
        {
            // Negative values come out in two's complement, so -1 is four 0xFF bytes.
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(long value)
        {
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }

        /// <summary>
        /// Gets the array of bytes in little endian.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Array with bytes reversed to little endian format (if needed).</returns>
        public static byte[] GetBytes(double value)
        {
            return BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : BitConverter.GetBytes(value).Reverse().ToArray();
        }
    }
}
