// Stand-in for the vendor framework WelmeLio.Core (not available): likeness of two texts by SimHash
// over their character n-grams.
using System;
using System.Collections.Generic;
using System.Text;
using WelmeLio.Core.Encrypt.Hash.SimHash.Interfaces;

namespace WelmeLio.Core.Encrypt.Hash.SimHash.Interfaces
{
    public interface IAnalyser
    {
        /// <summary>How alike two texts are, from 0 (nothing alike) to 1 (the same).</summary>
        float GetLikenessValue(string first, string second);
    }
}

namespace WelmeLio.Core.Encrypt.Hash.SimHash
{
    /// <summary>
    /// Compares texts by 64-bit SimHash: each text (its letters and digits only, lower case, padded by
    /// a space each side) is cut into overlapping 3-character grams, each gram hashed (FNV-1a, 64 bits), and each bit of
    /// the result is the sign of the sum over the grams (+1 where the gram's bit is set, -1 where not).
    /// The likeness is the share of the 64 bits on which two texts' hashes agree.
    /// </summary>
    public class SimHashAnalyser : IAnalyser
    {
        private const int GramLength = 3;
        private const int HashBits = 64;

        public float GetLikenessValue(string first, string second)
        {
            string left = Normalise(first), right = Normalise(second);
            if (left.Length == 0 || right.Length == 0)
                return left.Length == right.Length ? 1f : 0f;
            ulong difference = ComputeHash(left) ^ ComputeHash(right);
            int distance = 0;
            for (; difference != 0; difference &= difference - 1)
                distance++;
            return 1f - (float)distance / HashBits;
        }

        private static string Normalise(string text)
        {
            var kept = new StringBuilder();
            foreach (char character in text ?? string.Empty)
                if (char.IsLetterOrDigit(character))
                    kept.Append(char.ToLowerInvariant(character));
            return kept.ToString();
        }

        private static ulong ComputeHash(string text)
        {
            string padded = " " + text + " ";
            var weights = new int[HashBits];
            foreach (string gram in Grams(padded))
            {
                ulong hash = Fnv1a64(gram);
                for (int bit = 0; bit < HashBits; bit++)
                    weights[bit] += ((hash >> bit) & 1UL) != 0 ? 1 : -1;
            }
            ulong result = 0;
            for (int bit = 0; bit < HashBits; bit++)
                if (weights[bit] > 0)
                    result |= 1UL << bit;
            return result;
        }

        private static IEnumerable<string> Grams(string text)
        {
            if (text.Length <= GramLength)
            {
                yield return text;
                yield break;
            }
            for (int start = 0; start + GramLength <= text.Length; start++)
                yield return text.Substring(start, GramLength);
        }

        private static ulong Fnv1a64(string text)
        {
            unchecked
            {
                ulong hash = 14695981039346656037UL;
                foreach (char character in text)
                {
                    hash ^= (byte)character;
                    hash *= 1099511628211UL;
                    hash ^= (byte)(character >> 8);
                    hash *= 1099511628211UL;
                }
                return hash;
            }
        }
    }
}
