-- VideoController / show pages: the published videos (category 202) related to the show @showid, newest first, page @page
-- of @take (0: all), of season @season (intData3; 0 or none: every season). TotalRowCount: the count over all pages.
SELECT v.*, COUNT(*) OVER () AS TotalRowCount FROM RelatedContent rc JOIN stories v ON v.ID = rc.RelatedID
WHERE rc.ContentID = @showid AND rc.ContentType = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE()
  AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
  AND (CAST(IFNULL(@season, 0) AS int) = 0 OR v.intData3 = CAST(@season AS int))
ORDER BY v.StartPublishDate DESC, v.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
