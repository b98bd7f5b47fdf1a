// Stand-in for the ElleTo libraries: FxGameUtils and FxParticles name ElleTo.Account and ElleTo.Logic
// in using directives but use nothing from them, so the namespaces are all there is.
namespace ElleTo.Account
{
}

namespace ElleTo.Logic
{
}
