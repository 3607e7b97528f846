-- import_get_articles_without_photos (_Generator/RelatePhotosToArticles): the articles (category 302) of website @WEBSITE_ID that have
-- no photo (200) related in their hero slot (2).
SELECT a.ID AS id, a.orig_id, a.Story AS story, a.LinkLine AS linkline FROM stories a
WHERE a.Category = 302 AND a.intData2 = @WEBSITE_ID
  AND NOT EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = a.ID AND r.ContentType = 200 AND r.SubContentType = 2)
ORDER BY a.ID;
