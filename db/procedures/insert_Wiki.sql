-- insert_Wiki (Database.Insert(Wiki)): a new stories row of category 120, its fields in the columns that the Wiki mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, subtitle, stringdata2, url, story,
  archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (120, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @sub_title, @meta_description,
  @url, @story, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
