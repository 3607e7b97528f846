-- VideoController.GetRecentVideos, Compass video listing: the published videos (category 202) of website @website_id (mode
-- All), newest first, page @page of @take (0: all). TotalRowCount: the count over all pages.
SELECT v.*, COUNT(*) OVER () AS TotalRowCount FROM stories v
WHERE v.Category = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE() AND IFNULL(v.EndPublishDate, '9999') >= GETDATE() AND (@website_id IS NULL OR v.intData2 = @website_id)
ORDER BY v.StartPublishDate DESC, v.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
