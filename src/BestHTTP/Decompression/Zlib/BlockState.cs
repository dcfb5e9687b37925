namespace BestHTTP.Decompression.Zlib
{
/// <summary>
/// The result of one deflate step, telling the caller whether to feed input, drain output or stop.
/// </summary>
enum BlockState
    {
        NeedMore,      // block not completed, need more input or more output
        BlockDone,     // block flush performed
        FinishStarted, // finish started, need only more output at next deflate
        FinishDone     // finish done, accept no more input or output
    }

}
