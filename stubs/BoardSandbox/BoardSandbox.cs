// Stand-in for the BoardSandbox library: FxGameUtils, FxParticles and WTUtils name its namespace in a
// using directive but use nothing from it, so the namespace is all there is.
namespace BoardSandbox
{
}
