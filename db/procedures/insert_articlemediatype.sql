-- insert_articlemediatype (Database.Insert(ArticleMediaType)): a new stories row of category 136, its fields in the columns that the ArticleMediaType mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, photourl, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (136, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @icon, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
