-- Database.GetReverseRelated_OrderBy: as get_reverse_related, ordered by the column named in @orderby ("column" or
-- "column desc"), then by id.
SELECT s.* FROM RelatedContent rc JOIN stories s ON s.ID = rc.ContentID
WHERE rc.RelatedID = @id AND rc.ContentType = @child_category AND s.Category = @parent_category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType)
  AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE() AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
ORDER BY 
  CASE lower(trim(IFNULL(@orderby, '')))
    WHEN 'linkline' THEN s.LinkLine
    WHEN 'headline' THEN s.Headline
    WHEN 'title' THEN s.Title
    WHEN 'startpublishdate' THEN s.StartPublishDate
    WHEN 'endpublishdate' THEN s.EndPublishDate
    WHEN 'createdate' THEN s.CreateDate
    WHEN 'modifydate' THEN s.ModifyDate
    WHEN 'date1' THEN s.Date1
    WHEN 'sequence' THEN s.Sequence
    WHEN 'id' THEN s.ID END,
  CASE lower(trim(IFNULL(@orderby, '')))
    WHEN 'linkline desc' THEN s.LinkLine
    WHEN 'headline desc' THEN s.Headline
    WHEN 'title desc' THEN s.Title
    WHEN 'startpublishdate desc' THEN s.StartPublishDate
    WHEN 'endpublishdate desc' THEN s.EndPublishDate
    WHEN 'createdate desc' THEN s.CreateDate
    WHEN 'modifydate desc' THEN s.ModifyDate
    WHEN 'date1 desc' THEN s.Date1
    WHEN 'sequence desc' THEN s.Sequence
    WHEN 'id desc' THEN s.ID END DESC,
  s.ID;
