namespace Elsavel.Data
{
    /// <summary>Slots (RelatedContent.SubContentType) of the video playlists: an article's videos, and the magazine homepage's article video playlist.</summary>
    public enum RelatedTypes
    {
        Article_Video_Playlist = 8,
        Magazine_HomePage_Article_Video_Playlist = 13
    }
}
