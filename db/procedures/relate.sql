-- Database.Relate: relates the item @RelatedId (of type @RelatedCategory) to the item @ContentId in the slot
-- @SubcontentType, last in order; a link that is already there stays as it is.
INSERT INTO RelatedContent (ContentType, SubContentType, ContentID, RelatedID, Sequence, DateTime)
SELECT @RelatedCategory, @SubcontentType, @ContentId, @RelatedId, (SELECT IFNULL(MAX(Sequence), 0) + 1 FROM RelatedContent
  WHERE ContentID = @ContentId AND ContentType = @RelatedCategory AND SubContentType = @SubcontentType), GETDATE()
WHERE NOT EXISTS (SELECT 1 FROM RelatedContent WHERE ContentID = @ContentId AND RelatedID = @RelatedId AND SubContentType = @SubcontentType);
