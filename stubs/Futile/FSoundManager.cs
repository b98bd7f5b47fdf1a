// Stands in for Futile's FSoundManager (outside code) with the game's additions (the four-value
// PlaySound, StopSound, FadeToSound, ChangeDedicatedSourcePitch, OnApplicationFocus). There is no
// sound device: it keeps isMuted and plays nothing.
public static class FSoundManager
{
    public static bool isMuted;

    public static void PlaySound(string resourceName)
    {
    }

    public static void PlaySound(string resourceName, float volume)
    {
    }

    public static void PlaySound(string resourceName, float volume, bool loop, bool dedicatedSource)
    {
    }

    public static void StopSound(string resourceName, float fadeDuration)
    {
    }

    public static void FadeToSound(string resourceName, float volume, float duration)
    {
    }

    public static void ChangeDedicatedSourcePitch(string resourceName, float pitch)
    {
    }

    public static void OnApplicationFocus()
    {
    }
}
