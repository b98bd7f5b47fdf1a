using System.Text;

namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// No flush.
        /// </summary>
        None = 0,
        /// <summary>
        /// Counts on from None, so Partial is 1, Sync 2, Full 3 and Finish 4, matching zlib's flush
        /// constants.
        /// </summary>
        Partial,
        /// <summary>
        /// Z_SYNC_FLUSH requests that inflate() flush as much output as possible to the output buffer
        /// </summary>
        Sync,
        Full,
        Finish,
    }

    /// <summary>
    /// Compress is 0 and therefore the default mode.
    /// </summary>
    public enum CompressionMode
    {
        Compress,
        Decompress
    }


    /// <summary>
    /// 0, 1 and 2 match zlib's default, filtered and Huffman-only strategy numbers.
    /// </summary>
    public enum CompressionStrategy
    {
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }


    /// <summary>
    /// Store, Fast and Slow take values 0, 1 and 2 in declared order.
    /// </summary>
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }


    internal enum BlockState
    {
        /// <summary>
        /// NeedMore
        /// </summary>
        NeedMore = 0, 
        /// <summary>
        /// BlockDone
        /// </summary>
        BlockDone, 
        /// <summary>
        /// FinishStarted
        /// </summary>
        FinishStarted, 
        /// <summary>
        /// FinishDone
        /// </summary>
        FinishDone
    }

    /// <summary>
    /// Flavor of Zlib stream format we should use. This corresponds strongly to the 
    /// HTTP Content-Encoding, which has values "deflate" and "gzip".  
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
