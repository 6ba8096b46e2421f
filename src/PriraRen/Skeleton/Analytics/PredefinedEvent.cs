namespace PriraRen.Skeleton.Analytics
{
    /// <summary>
    /// The predefined analytics events a provider can log; nothing in the game names one yet.
    /// </summary>
    public enum PredefinedEvent
    {
    }
}
