-- import_get_articles_and_photos (_Generator/RelatePhotosToArticles): the imported photos (category 200) of the article @article_id,
-- those whose orig_id is the article's WordPress id (its orig_id), with their website (intData2); @WEBSITE_ID is the article's website.
SELECT p.ID AS photo_id, p.intData2 FROM stories a JOIN stories p ON p.Category = 200 AND p.orig_id = a.orig_id
WHERE a.ID = @article_id AND a.intData2 = @WEBSITE_ID ORDER BY p.ID;
