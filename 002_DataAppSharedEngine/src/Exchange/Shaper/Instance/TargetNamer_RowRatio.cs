/*
 * Hands out group names from a ring of buckets, each taking at most BucketMax rows per cycle, so
 * rows are split by ratio. Without Spread, the cursor stays on a bucket until it is full. With
 * Spread, the cursor moves on after every row, so consecutive rows go to different buckets. When
 * no bucket has room, all counts reset and the search resumes from the current cursor, not from
 * the first bucket. For example, buckets A:2 and B:1 give A,A,B for the first cycle without
 * Spread, and A,B,A with Spread.
 */
using System.Collections.Generic;
using System.Linq;

using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;

using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Exchange.Shaper.Instance
{
    public class TargetNamer_RowRatio : ITargetNamer
    {
        public interface IBucket
        {
            string BucketName { get; set; }
            int BucketMax { get; set; }
        }

        /// <summary>
        /// The public form carries only name and maximum. Running counts live in _Bucket.
        /// </summary>
        public class Bucket : IBucket
        {
            public Bucket(string name, int amount)
            {
                this.BucketName = name;
                this.BucketMax = amount;
            }
            internal Bucket(IBucket copy)
            {
                this.BucketName = copy.BucketName;
                this.BucketMax = copy.BucketMax;
            }

            public string BucketName { get; set; }
            public int BucketMax { get; set; }
        }

        /// <summary>
        /// Internal working copy that adds the count of rows taken in the current cycle.
        /// </summary>
        private class _Bucket : IBucket
        {
            internal _Bucket(IBucket copy)
            {
                this.BucketName = copy.BucketName;
                this.BucketMax = copy.BucketMax;
                this.BucketCount = 0;
            }

            public string BucketName { get; set; }
            public int BucketMax { get; set; }
            public int BucketCount { get; set; }

            /// <summary>
            /// Claims one slot. A BucketMax of zero or less never accepts a row.
            /// </summary>
            public bool MoveNext()
            {
                if (this.BucketCount < this.BucketMax)
                {
                    this.BucketCount++;
                    return true;
                }
                return false;
            }
        }

        private bool _spreadBuckets;
        private _Bucket[] _listBuckets;
        private int _currentBucket;

        public TargetNamer_RowRatio()
        {
        }

        public bool Spread { get { return _spreadBuckets; } set { _spreadBuckets = value; } }
        /// <summary>
        /// The getter returns fresh copies without counts. The setter replaces every bucket with
        /// counts at zero, but it leaves _currentBucket where it was.
        /// </summary>
        public IEnumerable<Bucket> Buckets
        {
            get { return _listBuckets.Select(buk => new Bucket(buk)); }
            set { _listBuckets = value.Select(buk => new _Bucket(buk)).ToArray(); }
        }

        public string MakeGroupName(IProcessorContext processorContext, ITextRow row)
        {
            if (_listBuckets == null)
                return string.Empty;
            if (_listBuckets.Length == 0)
                return string.Empty;

            string groupName = NextBucketName();
            // Null means every bucket is full. If every BucketMax is zero or less, the second
            // search is also null, and null is returned.
            if (groupName == null)
            {
                ResetBuckets();
                groupName = NextBucketName();
            }
            else
            {
                // The cursor advances only on this path. After a reset, the bucket that took the
                // row keeps the cursor.
                if (_spreadBuckets == true)
                {
                    _currentBucket++;
                }
            }
            return groupName;
        }

        /// <summary>
        /// Searches at most once around the ring, starting at the cursor and wrapping to 0. On
        /// success, the cursor is left on the accepting bucket.
        /// </summary>
        private string NextBucketName()
        {
            int iCount = 0;
            while (iCount < _listBuckets.Length)
            {
                // Handle wrap around
                if (_currentBucket >= _listBuckets.Length)
                {
                    _currentBucket = 0;
                }

                _Bucket buckCurrent = _listBuckets[_currentBucket];
                if (buckCurrent.MoveNext() == true)
                {
                    return buckCurrent.BucketName;
                }
                iCount++;
                _currentBucket++;
            }
            return null;
        }

        /// <summary>
        /// Only the counts are cleared. The cursor position is kept.
        /// </summary>
        private void ResetBuckets()
        {
            for (int iCount = 0; iCount < _listBuckets.Length; iCount++)
            {
                _listBuckets[iCount].BucketCount = 0;
            }
        }

    }
}
