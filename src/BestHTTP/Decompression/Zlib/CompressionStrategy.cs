/*
 * Deflate strategy codes with explicit values 0 to 2, Default being zero.
 */
namespace BestHTTP.Decompression.Zlib
{
public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }

}
