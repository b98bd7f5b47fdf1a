// Stand-in for the Common library: ListItems and PublicTips name its namespace in a using directive
// but use nothing from it, so the namespace is all there is.
namespace Common
{
}
