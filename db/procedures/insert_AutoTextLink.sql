-- insert_AutoTextLink (Database.Insert(AutoTextLink)): a new stories row of category 144, its fields in the columns that the AutoTextLink mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, url, columnistphoto, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (144, @website, @cms_name, @cms_description, @keywords, @keyword_or_phrase, @url, @url_target, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
