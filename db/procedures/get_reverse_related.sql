-- Database.GetReverseRelated: the published items of type @parent_category that have the item @id (of type
-- @child_category) related to them in the slot @subcontentType (-1: any).
SELECT s.* FROM RelatedContent rc JOIN stories s ON s.ID = rc.ContentID
WHERE rc.RelatedID = @id AND rc.ContentType = @child_category AND s.Category = @parent_category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType)
  AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE() AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
ORDER BY s.ID;
