-- insert_Parent_Region (Database.Insert(Parent_Region)): a new stories row of category 210, its fields in the columns that the Parent_Region mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (210, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
