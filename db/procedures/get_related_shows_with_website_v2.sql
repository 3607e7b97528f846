-- ShowsController.GetShowsRelatedToListing: as get_shows_with_website_v3, only the shows related to the listing page
-- @listingid, in the related order (@orderby sequence or related_sequence, the listing pages' value) or by sort title (any other @orderby).
SELECT s.*, COUNT(*) OVER () AS TotalRowCount FROM RelatedContent rc JOIN stories s ON s.ID = rc.RelatedID
WHERE rc.ContentID = @listingid AND rc.ContentType = 306 AND s.intData2 = @website AND s.Archived = 1
  AND IFNULL(s.StartPublishDate, '') <= GETDATE() AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
  AND (IFNULL(@filterSubGenre, 0) = 0 OR EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = s.ID AND r.ContentType = 114
    AND r.RelatedID = @filterSubGenre))
  AND (IFNULL(@filterLetter, '') = '' OR s.Title LIKE @filterLetter || '%')
ORDER BY CASE WHEN lower(IFNULL(@orderby, 'sequence')) IN ('sequence', 'related_sequence') THEN rc.Sequence END, IFNULL(NULLIF(s.Author, ''), s.Title), s.ID
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
