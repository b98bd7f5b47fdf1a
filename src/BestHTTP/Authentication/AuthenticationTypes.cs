namespace BestHTTP.Authentication
{
    /// <summary>
    /// Possible authentication types.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Couldn't determine the authentication.
        /// </summary>
        Unknown,

        /// <summary>
        /// The Basic HTTP authentication scheme
        /// </summary>
        Basic,

        /// <summary>
        /// The digest authentication scheme
        /// </summary>
        Digest
    }
}
