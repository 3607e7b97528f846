/*
 * Two enums list the same player-id contexts with identical values 0 through 9, so a value
 * converts between them with a plain integer cast.
 */
namespace SyroVia.Controls
{
    public enum AkamaiPlayerIdValueV9
    {
        Unknown = 0,
        RandomSelected = 1,
        StoryRelated = 2,
        VideoDetail = 3,
        VideoListing = 4,
        ShowPage = 5,
        AdminPage = 6,
        Audio = 7,
        ProgramBlock = 8,
        Schedule = 9,
    }
    public enum AkamaiPlayerIdValue
    {
        Unknown = 0,
        RandomSelected = 1,
        StoryRelated = 2,
        VideoDetail = 3,
        VideoListing = 4,
        ShowPage = 5,
        AdminPage = 6,
        Audio = 7,
        ProgramBlock = 8,
        Schedule = 9,
    }
}
