// Stand-in for the Clipper library's IntPoint (the one Clipper member the game uses): a point with
// whole coordinates; doubles are truncated.
namespace ClipperLib
{
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public IntPoint(double x, double y)
        {
            X = (long)x;
            Y = (long)y;
        }
    }
}
