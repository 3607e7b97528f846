-- insert_articlecontenttype (Database.Insert(ArticleContentType)): a new stories row of category 138, its fields in the columns that the ArticleContentType mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (138, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
