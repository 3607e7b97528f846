-- ShowsController.GetShowByShowTitle: the site's shows (category 306) whose title is @showTitle.
SELECT * FROM stories
WHERE category = 306 AND intdata2 = @website AND title = @showTitle COLLATE NOCASE
ORDER BY id LIMIT IFNULL(@take, 99) OFFSET (IFNULL(@page, 1) - 1) * IFNULL(@take, 99);
