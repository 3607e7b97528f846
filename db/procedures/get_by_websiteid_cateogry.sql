-- Database.GetByWebsiteIdCategory / GetbyCategory(category, website): the rows of type @category of website @website_id
-- (intData2), ordered by the column named in @order_by ("column" or "column desc"), then by id; with @take, the page @page
-- (from 1) of @take rows. TotalRowCount is the number of rows over all pages.
SELECT s.*, COUNT(*) OVER () AS TotalRowCount FROM stories s WHERE s.intData2 = @website_id AND s.Category = @category
ORDER BY
  CASE lower(trim(IFNULL(@order_by, '')))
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
  CASE lower(trim(IFNULL(@order_by, '')))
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
  s.ID
LIMIT IFNULL(@take, -1) OFFSET (IFNULL(@page, 1) - 1) * IFNULL(@take, 0);
