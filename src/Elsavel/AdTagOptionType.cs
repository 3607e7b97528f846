namespace Elsavel
{
    /// <summary>The ad tag kinds that Helper.getAdTagUrl and getVideoAdTagID take: the content category of the ad tag items.</summary>
    public static class AdTagOptionType
    {
        public const int Videos = 108;
    }
}
