-- ShowsController.GetShows / GetShowsFull: the published shows (category 306) of website @website, those related to the
-- sub genre @filterSubGenre (114) when it is set, those whose title starts with @filterLetter when it is set; by their sort
-- title (Author, else Title), page @page of @take. TotalRowCount is the count over all pages.
SELECT s.*, COUNT(*) OVER () AS TotalRowCount FROM stories s
WHERE s.Category = 306 AND s.intData2 = @website AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE()
  AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
  AND (IFNULL(@filterSubGenre, 0) = 0 OR EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = s.ID AND r.ContentType = 114
    AND r.RelatedID = @filterSubGenre))
  AND (IFNULL(@filterLetter, '') = '' OR s.Title LIKE @filterLetter || '%')
ORDER BY IFNULL(NULLIF(s.Author, ''), s.Title), s.ID
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
