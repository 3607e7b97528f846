-- Video see-more pages (PortalVideoGenreSeeMore, RelatedVideosSeeMore, videodetailmagazine): the published videos (category 202)
-- having the genre @genreid (112) related to them, except those related to an item of @filterOutVideo (comma list), in the
-- order @orderby (Alpha: headline, Publish_Date_Asc: oldest first, else newest first), page @page of @take (0: all), with TotalRowCount.
SELECT v.*, COUNT(*) OVER () AS TotalRowCount FROM stories v
WHERE v.Category = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE() AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
  AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID AND r.ContentType = 112 AND r.RelatedID = @genreid)
  AND (IFNULL(@filterOutVideo, '') = '' OR NOT EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID
    AND ',' || replace(@filterOutVideo, ' ', '') || ',' LIKE '%,' || r.RelatedID || ',%'))
ORDER BY CASE WHEN lower(IFNULL(@orderby, '')) = 'alpha' THEN v.Headline END,
  CASE WHEN lower(IFNULL(@orderby, '')) = 'publish_date_asc' THEN v.StartPublishDate END, v.StartPublishDate DESC, v.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
