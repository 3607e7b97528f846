-- sitemap.aspx: the published articles (category 302) of website @websiteID, by column position: id, title, alt text,
-- address (/editorial/<Filename>/<id>), teaser, image URL, image caption, image title, modified date (hero photo: slot 2).
SELECT a.ID AS id, a.LargeSubhead AS title, IFNULL(p.PhotoCaption1, '') AS alt, '/editorial/' || IFNULL(a.Filename, '') || '/' || a.ID AS url,
  a.Largesubhead1 AS teaser, IFNULL(p.PhotoUrl, '') AS image_url, IFNULL(p.PhotoCaption, '') AS image_caption, IFNULL(p.Title, '') AS image_title,
  IFNULL(a.ModifyDate, a.StartPublishDate) AS modifydate
FROM stories a LEFT JOIN stories p ON p.ID = (SELECT RelatedID FROM RelatedContent WHERE ContentID = a.ID AND ContentType = 200
  AND SubContentType = 2 ORDER BY Sequence, ID LIMIT 1)
WHERE a.Category = 302 AND a.intData2 = @websiteID AND a.Archived = 1 AND IFNULL(a.StartPublishDate, '') <= GETDATE()
  AND IFNULL(a.EndPublishDate, '9999') >= GETDATE()
ORDER BY a.StartPublishDate DESC, a.ID DESC;
