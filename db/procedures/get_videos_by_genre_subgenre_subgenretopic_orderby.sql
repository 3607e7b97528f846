-- PortalVideoGenreSeeMore: as get_videos_by_genre_subgenre_orderby, the videos having also the sub genre topic @subgenretopicid
-- (116) related to them.
SELECT v.*, COUNT(*) OVER () AS TotalRowCount FROM stories v
WHERE v.Category = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE() AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
  AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID AND r.ContentType = 112 AND r.RelatedID = @genreid)
  AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID AND r.ContentType = 114 AND r.RelatedID = @subgenreid)
  AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID AND r.ContentType = 116 AND r.RelatedID = @subgenretopicid)
  AND (IFNULL(@filterOutVideo, '') = '' OR NOT EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID
    AND ',' || replace(@filterOutVideo, ' ', '') || ',' LIKE '%,' || r.RelatedID || ',%'))
ORDER BY CASE WHEN lower(IFNULL(@orderby, '')) = 'alpha' THEN v.Headline END,
  CASE WHEN lower(IFNULL(@orderby, '')) = 'publish_date_asc' THEN v.StartPublishDate END, v.StartPublishDate DESC, v.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
