// Stand-in for the vendor framework WelmeLio.Core (not available): a stream that keeps what it
// reads from a forward-only source in a cache file, so it can be read again and seeked.
using System.IO;

namespace WelmeLio.Core.Text.TextFile.TextLineReader
{
    public class StreamReadCached : Stream
    {
        private readonly Stream _source;
        private readonly string _cacheFile;
        private readonly FileStream _cache;
        private bool _sourceDone;

        public StreamReadCached(Stream source, string cacheFile)
        {
            _source = source;
            _cacheFile = cacheFile;
            _cache = new FileStream(cacheFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            long position = _cache.Position;
            if (position >= _cache.Length && !_sourceDone)
            {
                int read = _source.Read(buffer, offset, count);
                if (read == 0)
                {
                    _sourceDone = true;
                    return 0;
                }
                _cache.Seek(0, SeekOrigin.End);
                _cache.Write(buffer, offset, read);
                return read;
            }
            return _cache.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long target = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? _cache.Position + offset : Length + offset;
            while (target > _cache.Length && !_sourceDone)
            {
                _cache.Seek(0, SeekOrigin.End);
                var buffer = new byte[81920];
                int read = _source.Read(buffer, 0, buffer.Length);
                if (read == 0)
                    _sourceDone = true;
                else
                    _cache.Write(buffer, 0, read);
            }
            return _cache.Seek(target, SeekOrigin.Begin);
        }

        public override long Length
        {
            get
            {
                if (!_sourceDone)
                {
                    long position = _cache.Position;
                    Seek(long.MaxValue / 2, SeekOrigin.Begin);
                    _cache.Position = position;
                }
                return _cache.Length;
            }
        }

        public override long Position { get => _cache.Position; set => Seek(value, SeekOrigin.Begin); }
        public override bool CanRead => true;
        public override bool CanSeek => true;
        public override bool CanWrite => false;
        public override void Flush() { }
        public override void SetLength(long value) => throw new System.NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _source.Dispose();
                _cache.Dispose();
                File.Delete(_cacheFile);
            }
            base.Dispose(disposing);
        }
    }
}
