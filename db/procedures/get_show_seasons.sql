-- Show pages' season picker: the season numbers (intData3) of the published videos (category 202) related to the show @showid,
-- latest season first (the first row is the pages' default season). @isExclusive is sent by the callers and not needed here.
SELECT DISTINCT v.intData3 AS season FROM RelatedContent rc JOIN stories v ON v.ID = rc.RelatedID
WHERE rc.ContentID = @showid AND rc.ContentType = 202 AND v.intData3 IS NOT NULL AND v.Archived = 1
  AND IFNULL(v.StartPublishDate, '') <= GETDATE() AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
ORDER BY v.intData3 DESC;
