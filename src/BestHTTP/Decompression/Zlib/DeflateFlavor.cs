/*
 * Three internal deflate modes (store, fast and slow), with Store as zero.
 */
namespace BestHTTP.Decompression.Zlib
{
enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

}
