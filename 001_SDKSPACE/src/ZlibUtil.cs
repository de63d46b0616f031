/*
 * Compresses and inflates byte arrays with zlib, each time by writing through a ZOutputStream into
 * a memory buffer and copying out the finished bytes.
 */
using System.IO;
using zlib;

/// <summary>
/// 类名：ZlibUtil
/// 描述：封装Zlib压缩工具类
/// </summary>
public class ZlibUtil
{
    /// <summary>
    /// 压缩字节
    /// </summary>
    public static byte[] Compress(byte[] bytes)
    {
        using(MemoryStream memory=new MemoryStream())
        {
            // Giving a level makes the stream deflate. finish must come before the read so the
            // last block reaches the buffer.
            ZOutputStream outStream = new ZOutputStream(memory, zlibConst.Z_BEST_COMPRESSION);
            outStream.Write(bytes, 0, bytes.Length);
            outStream.finish();
            outStream.Flush();
            memory.Position = 0;
            byte[] data = new byte[memory.Length];
            memory.Read(data, 0, data.Length);
            return data;
        }      
    }

    /// <summary>
    /// 解压数据
    /// </summary>
    public static byte[] DeCompress(byte[] bytes)
    { 
        using(MemoryStream memory=new MemoryStream())
        {
            // With no level the stream inflates what is written, so writing compressed bytes
            // yields the original data.
            ZOutputStream outStream = new ZOutputStream(memory);
            outStream.Write(bytes, 0, bytes.Length);
            outStream.finish();
            outStream.Flush();
            memory.Position = 0;
            byte[] data = new byte[memory.Length];
            memory.Read(data, 0, data.Length);
            return data;
        }
    }
}
