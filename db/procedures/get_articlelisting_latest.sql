-- ArticleListingService.GetByLatestAll / GetByWebiteLatest / GetByWebiteLatestExcludeCT: the published articles of the
-- website @website_id (NULL: every website), without those of content type @exclude_content_type (0: none), newest first.
-- Paged: @take rows (0: all) of page @page (from 1), skipping @buffer_page more pages and @start more rows; TotalRowCount
-- is the count over all pages.
SELECT a.*, COUNT(*) OVER () AS TotalRowCount FROM vw_ArticleListing a
WHERE (@website_id IS NULL OR a.intData2 = @website_id)
  AND (IFNULL(@exclude_content_type, 0) = 0 OR IFNULL(a.intData8, 0) <> @exclude_content_type)
ORDER BY a.StartPublishDate DESC, a.id DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END
OFFSET (max(IFNULL(@page, 1), 1) - 1 + IFNULL(@buffer_page, 0)) * max(IFNULL(@take, 0), 0) + IFNULL(@start, 0);
