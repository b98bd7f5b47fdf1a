namespace com.fennetro.extraio
{
    /// <summary>
    /// Clock checked against the service: Refresh sets TimeUtil's server offset from the time the
    /// cloud service gives.
    /// </summary>
    public static class TrustedTime
    {
        public static void Refresh()
        {
            TimeUtil.SetServerTS(CloudService.GetServerTime());
        }
    }
}
