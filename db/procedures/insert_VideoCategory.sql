-- insert_VideoCategory (Database.Insert(VideoCategory)): a new stories row of category 128, its fields in the columns that the VideoCategory mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (128, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
