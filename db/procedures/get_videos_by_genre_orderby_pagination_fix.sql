-- VideoController / ListingPageController: the published videos (category 202) that have one of the genres (112) of the
-- comma list @genreList related to them, none that has any of the ids in the comma list @filterOutVideo related to it;
-- in the order @orderby (Alpha: headline, Publish_Date_Asc: oldest first, else newest first), page @page of @take (0: all). TotalRowCount: the count over all pages.
SELECT v.*, COUNT(*) OVER () AS TotalRowCount FROM stories v
WHERE v.Category = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE() AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
  AND (IFNULL(@genreList, '') = '' OR EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID AND r.ContentType = 112
    AND ',' || replace(@genreList, ' ', '') || ',' LIKE '%,' || r.RelatedID || ',%'))
  AND (IFNULL(@filterOutVideo, '') = '' OR NOT EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = v.ID
    AND ',' || replace(@filterOutVideo, ' ', '') || ',' LIKE '%,' || r.RelatedID || ',%'))
ORDER BY CASE WHEN lower(IFNULL(@orderby, '')) = 'alpha' THEN v.Headline END,
  CASE WHEN lower(IFNULL(@orderby, '')) = 'publish_date_asc' THEN v.StartPublishDate END, v.StartPublishDate DESC, v.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
