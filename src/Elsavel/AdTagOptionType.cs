namespace Elsavel
{
    /// <summary>The ad tag kinds that Helper.getAdTagUrl and getVideoAdTagID take: the content category of the ad tag items, as their data class gives it.</summary>
    public static class AdTagOptionType
    {
        public static int Videos => Elsavel.Data.AdTagsVideo.Category;
    }
}
