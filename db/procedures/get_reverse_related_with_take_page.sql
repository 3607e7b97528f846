-- Database.GetReverseRelated_take: as get_reverse_related, newest publish start first, the page @page (from 1) of @take
-- rows; TotalRowCount is the number of rows over all pages.
SELECT s.*, COUNT(*) OVER () AS TotalRowCount FROM RelatedContent rc JOIN stories s ON s.ID = rc.ContentID
WHERE rc.RelatedID = @id AND rc.ContentType = @child_category AND s.Category = @parent_category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType)
  AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE() AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
ORDER BY s.StartPublishDate DESC, s.ID DESC
LIMIT IFNULL(@take, -1) OFFSET (IFNULL(@page, 1) - 1) * IFNULL(@take, 0);
