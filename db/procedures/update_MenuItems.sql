-- update_MenuItems (Database.Update(MenuItems)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @alt_text, url = @url, columnistphoto = @url_target, byline = @css_class, photocaption =
  @menu_level, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate =
  GETDATE()
WHERE id = @id;
