-- Database.Relate(item, to, subcontentType): as relate (@ContentCategory, the type of @ContentId, is not stored).
INSERT INTO RelatedContent (ContentType, SubContentType, ContentID, RelatedID, Sequence, DateTime)
SELECT @RelatedCategory, @SubcontentType, @ContentId, @RelatedId, (SELECT IFNULL(MAX(Sequence), 0) + 1 FROM RelatedContent
  WHERE ContentID = @ContentId AND ContentType = @RelatedCategory AND SubContentType = @SubcontentType), GETDATE()
WHERE NOT EXISTS (SELECT 1 FROM RelatedContent WHERE ContentID = @ContentId AND RelatedID = @RelatedId AND SubContentType = @SubcontentType);
