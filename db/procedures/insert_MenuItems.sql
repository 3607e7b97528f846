-- insert_MenuItems (Database.Insert(MenuItems)): a new stories row of category 104, its fields in the columns that the MenuItems mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, url, columnistphoto, byline,
  photocaption, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (104, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @alt_text, @url, @url_target, @css_class,
  @menu_level, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
