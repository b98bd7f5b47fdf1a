// Stand-in for the Wn library: TapDaqManager names its namespace in a using directive but uses
// nothing from it, so the namespace is all there is.
namespace Wn
{
}
