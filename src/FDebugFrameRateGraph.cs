/// <summary>
/// Frame-rate graph for debugging. The game only declares a field of this type (Config.SHOW_FRAMERATE
/// is off) and never makes one.
/// </summary>
public class FDebugFrameRateGraph : FContainer
{
}
