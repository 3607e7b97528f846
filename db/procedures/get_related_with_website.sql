-- Database.GetRelatedWithWebsite / GetRelatedItemsWithWebsite: as get_related, only items of website @websiteID.
SELECT s.* FROM RelatedContent rc JOIN stories s ON s.ID = rc.RelatedID
WHERE rc.ContentID = @id AND rc.ContentType = @category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType) AND s.intData2 = @websiteID
  AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE() AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
ORDER BY rc.Sequence, rc.ID;
