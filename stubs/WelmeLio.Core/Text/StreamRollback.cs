// Stand-in for the vendor framework WelmeLio.Core (not available): a read-only stream that keeps
// what was read from its start so it can be read again after probing.
using System;
using System.IO;

namespace WelmeLio.Core.WEB.Shared
{
    public class StreamRollback : Stream
    {
        private readonly Stream _inner;
        private readonly MemoryStream _recorded = new MemoryStream();
        private bool _recording = true;
        private long _replayPosition = -1;
        private long _position;

        public StreamRollback(Stream inner)
        {
            _inner = inner;
        }

        /// <summary>
        /// Stops recording and goes back to the start of what was read, with the first
        /// <paramref name="keepConsumed"/> bytes (say a byte-order mark) left consumed.
        /// </summary>
        public void Rollback(int keepConsumed) => Rollback(keepConsumed, false);

        /// <summary>
        /// As <see cref="Rollback(int)"/>; with <paramref name="keepRecording"/> what is read next is
        /// still kept, so the stream can be rolled back again.
        /// </summary>
        public void Rollback(int keepConsumed, bool keepRecording)
        {
            _recording = keepRecording;
            _replayPosition = Math.Min(Math.Max(0, keepConsumed), _recorded.Length);
            _position = _replayPosition;
        }

        /// <summary>Forgets the first <paramref name="count"/> bytes read, so positions count from after them.</summary>
        internal void DropStart(int count)
        {
            byte[] rest = _recorded.ToArray();
            _recorded.SetLength(0);
            _recorded.Write(rest, count, rest.Length - count);
            _position -= count;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_replayPosition >= 0 && _replayPosition < _recorded.Length)
            {
                int available = (int)Math.Min(count, _recorded.Length - _replayPosition);
                Array.Copy(_recorded.GetBuffer(), _replayPosition, buffer, offset, available);
                _replayPosition += available;
                _position += available;
                return available;
            }
            int read = _inner.Read(buffer, offset, count);
            if (_recording && read > 0)
            {
                _recorded.Write(buffer, offset, read);
                // After a rollback that keeps recording, the replay point follows what was added.
                if (_replayPosition >= 0)
                    _replayPosition += read;
            }
            _position += read;
            return read;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => _inner.Length;
        /// <summary>Bytes read so far from the start (a rollback moves it back).</summary>
        public override long Position { get => _position; set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
                _recorded.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
