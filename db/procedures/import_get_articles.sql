-- import_get_articles (_Generator/RelateArticlesToStates): the articles (stories category 302) of website @WEBSITE_ID.
SELECT ID AS id, orig_id, Story AS story, LinkLine AS linkline, Keywords AS keywords FROM stories
WHERE Category = 302 AND intData2 = @WEBSITE_ID ORDER BY ID;
