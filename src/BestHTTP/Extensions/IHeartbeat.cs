using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Class that want to be updated every frame(while in the game's foreground) must implement this interface and register itself in the <see cref="HeartbeatManager"/>.
    /// </summary>
    public interface IHeartbeat
    {
        /// <summary>
        /// The method that called by the HeartbeatManager every frame. The HeartbeatManager sets the dif parameter to the amount of time passed since the last call. 
        /// </summary>
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
