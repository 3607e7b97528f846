-- Database.Unrelate: removes the link of the item @RelatedId to the item @ContentId in the slot @SubcontentType (-1: any).
DELETE FROM RelatedContent WHERE ContentID = @ContentId AND RelatedID = @RelatedId
  AND (IFNULL(@SubcontentType, -1) = -1 OR SubContentType = @SubcontentType);
