using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Possible logging levels.
    /// </summary>
    public enum Loglevels
    {
        /// <summary>
        /// Logging is turned off.
        /// </summary>
        None = 5,

        /// <summary>
        /// Exceptions are logged.
        /// </summary>
        Exception = 4,

        /// <summary>
        /// Only errors and exceptions are logged.
        /// </summary>
        Error = 3,

        /// <summary>
        /// Only warnings, errors and exceptions are logged.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// Information, warnings, errors and exceptions are logged.
        /// </summary>
        Information = 1,

        /// <summary>
        /// Every logging event is logged.
        /// </summary>
        All = 0
    }
}
