-- Database.GetRelatedTableActive: the RelatedContent rows that link active items of type @category to the item
-- @ContentID in the slot @subcontentType (-1: any), in their related order.
SELECT rc.* FROM RelatedContent rc JOIN stories s ON s.ID = rc.RelatedID
WHERE rc.ContentID = @ContentID AND rc.ContentType = @category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType) AND s.Archived = 1
ORDER BY rc.Sequence, rc.ID;
