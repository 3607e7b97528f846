-- Database.GetRelatedOrderStart: as get_related, oldest publish start first.
SELECT s.* FROM RelatedContent rc JOIN stories s ON s.ID = rc.RelatedID
WHERE rc.ContentID = @id AND rc.ContentType = @category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType)
  AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE() AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
ORDER BY s.StartPublishDate, s.ID;
