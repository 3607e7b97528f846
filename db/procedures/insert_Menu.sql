-- insert_Menu (Database.Insert(Menu)): a new stories row of category 102, its fields in the columns that the Menu mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, byline, photocaption, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (102, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @css_class, @menu_level, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
