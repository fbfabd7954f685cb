// Stand-in for the vendor framework WelmeLio.Core (not available): small shared helpers (hash
// combining, FNV-1a hashing, local paths, identified items).
using System;
using System.IO;

namespace WelmeLio.Core.Collections.Interfaces
{
    /// <summary>Something known by an ID.</summary>
    public interface IIdenifiable<T>
    {
        T ID { get; }
    }
}

namespace WelmeLio.Core.Data.Model.Interfaces.StorageList
{
    /// <summary>An item of a stored list, known by its ID.</summary>
    public interface IListItem<T>
    {
        T ID { get; }
    }
}

namespace WelmeLio.Core.Extensions
{
    public static class HashCode
    {
        /// <summary>Folds the hash of <paramref name="value"/> (0 for null) into <paramref name="hash"/>.</summary>
        public static int HashObject(this int hash, object value)
        {
            unchecked
            {
                return hash * 31 + (value?.GetHashCode() ?? 0);
            }
        }

        public static int HashObject(this int hash, string value) => HashObject(hash, (object)value);

        public static int HashObject(this int hash, Guid? value) => HashObject(hash, (object)value);
    }
}

namespace WelmeLio.Core.Encrypt.Hash.FNV
{
    /// <summary>The FNV-1a hash in 32 or 64 bits.</summary>
    public class FNV1a
    {
        private readonly int _bits;

        public FNV1a(int bits)
        {
            if (bits != 32 && bits != 64)
                throw new ArgumentOutOfRangeException(nameof(bits));
            _bits = bits;
        }

        public byte[] ComputeHash(byte[] data)
        {
            unchecked
            {
                if (_bits == 32)
                {
                    uint hash = 2166136261;
                    foreach (byte value in data)
                        hash = (hash ^ value) * 16777619;
                    return BitConverter.GetBytes(hash);
                }
                ulong hash64 = 14695981039346656037;
                foreach (byte value in data)
                    hash64 = (hash64 ^ value) * 1099511628211;
                return BitConverter.GetBytes(hash64);
            }
        }
    }
}

namespace WelmeLio.Core.IO
{
    public static class LocalPath
    {
        /// <summary>
        /// <paramref name="path"/> as a full path: taken as it is when rooted, else under
        /// <paramref name="directory"/> (the current directory when that is empty).
        /// </summary>
        public static string FullPath(string directory, string path)
        {
            if (string.IsNullOrEmpty(path))
                return directory;
            if (Path.IsPathRooted(path) || string.IsNullOrEmpty(directory))
                return Path.GetFullPath(path);
            return Path.GetFullPath(Path.Combine(directory, path));
        }
    }
}
