-- insert_Region (Database.Insert(Region)): a new stories row of category 212, its fields in the columns that the Region mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (212, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
