// Stand-in for the GoLib library: FxGameUtils and FxParticles name its namespace in a using directive
// but use nothing from it, so the namespace is all there is.
namespace GoLib
{
}
