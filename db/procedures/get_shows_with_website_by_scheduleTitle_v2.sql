-- ShowsController.GetShowByScheduleTitle: the site's shows (category 306) whose schedule title (stringdata14) is @scheduletitle.
SELECT * FROM stories
WHERE category = 306 AND intdata2 = @website AND stringdata14 = @scheduletitle COLLATE NOCASE
ORDER BY id LIMIT IFNULL(@take, 99) OFFSET (IFNULL(@page, 1) - 1) * IFNULL(@take, 99);
