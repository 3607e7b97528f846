-- insert_articlesubcontenttype (Database.Insert(ArticleSubContentType)): a new stories row of category 140, its fields in the columns that the ArticleSubContentType mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (140, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
