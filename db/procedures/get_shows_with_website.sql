-- get_shows_with_website (Compass's schedule episode editor fills its show list from it): the shows (category 306) of website
-- @website, those related to the genre @filterGenre (112) when it is set, those whose title starts with @filterLetter when it is
-- set; by their schedule title (StringData14), page @page of @take.
SELECT s.*, COUNT(*) OVER () AS TotalRowCount FROM stories s
WHERE s.Category = 306 AND s.intData2 = @website
  AND (IFNULL(@filterGenre, '') = '' OR EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = s.ID AND r.ContentType = 112
    AND r.RelatedID = @filterGenre))
  AND (IFNULL(@filterLetter, '') = '' OR s.Title LIKE @filterLetter || '%')
ORDER BY s.StringData14, s.ID
LIMIT IFNULL(@take, 500) OFFSET (IFNULL(@page, 1) - 1) * IFNULL(@take, 500);
