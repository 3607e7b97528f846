-- insert_AdTagsVideo (Database.Insert(AdTagsVideo)): a new stories row of category 108, its fields in the columns that the AdTagsVideo mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, url, stringdata9, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (108, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @url, @adtag, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
