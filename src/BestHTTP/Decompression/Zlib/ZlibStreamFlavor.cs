/*
 * Internal stream framing kinds (zlib, raw deflate and gzip) carry the fixed values 1950 to 1952.
 */
namespace BestHTTP.Decompression.Zlib
{
internal enum ZlibStreamFlavor
    {
        ZLIB = 1950,
        DEFLATE = 1951,
        GZIP = 1952,
    }

}
