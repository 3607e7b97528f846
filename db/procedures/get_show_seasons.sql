-- get_show_seasons (show and online-exclusive pages): the season numbers (column 0) of the published videos related to the
-- show @showid, newest season first (callers take the first row as the default season); @isExclusive does not change the list.
SELECT DISTINCT IFNULL(v.intData3, 0) AS season FROM RelatedContent rc JOIN stories v ON v.ID = rc.RelatedID
WHERE rc.ContentID = @showid AND rc.ContentType = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE()
  AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
ORDER BY season DESC;
