// zlib replacement (no registry serves zlib.net): ZOutputStream hands the work on to .NET's ZLibStream.
// With a level it deflates what is written to it; without one it inflates it. finish() ends the stream.
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
    public static class zlibConst
    {
        public const int Z_BEST_SPEED = 1;
        public const int Z_BEST_COMPRESSION = 9;
    }

    /// <summary>
    /// Unlike zlib.net's ZOutputStream, whose Close finishes the data and closes the stream
    /// beneath, disposing of this one does neither. Without a level, written data is only buffered,
    /// and nothing reaches output until finish().
    /// </summary>
    public class ZOutputStream : Stream
    {
        private readonly Stream output;
        private readonly ZLibStream deflater;
        private readonly MemoryStream compressed;

        public ZOutputStream(Stream output)
        {
            this.output = output;
            compressed = new MemoryStream();
        }

        public ZOutputStream(Stream output, int level)
        {
            this.output = output;
            CompressionLevel l = level >= zlibConst.Z_BEST_COMPRESSION ? CompressionLevel.SmallestSize : level <= zlibConst.Z_BEST_SPEED ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            deflater = new ZLibStream(output, l, true);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (deflater != null) deflater.Write(buffer, offset, count);
            else compressed.Write(buffer, offset, count);
        }

        public void finish()
        {
            if (deflater != null)
            {
                deflater.Dispose();
                return;
            }
            compressed.Position = 0;
            using (ZLibStream inflater = new ZLibStream(compressed, CompressionMode.Decompress))
                inflater.CopyTo(output);
        }

        public override void Flush()
        {
            output.Flush();
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
