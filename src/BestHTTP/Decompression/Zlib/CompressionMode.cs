/*
 * Chooses whether a zlib stream compresses or decompresses, with Compress as zero.
 */
namespace BestHTTP.Decompression.Zlib
{
public enum CompressionMode {
        Compress,
        Decompress
    }
}
