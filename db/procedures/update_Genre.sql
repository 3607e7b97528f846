-- update_Genre (Database.Update(Genre)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @page_title, url = @url, stringdata2 = @meta_description, photourl = @poster_image_url,
  photourl1 = @thumbnail_image_url, photourl2 = @hero_image_url, photourl3 = @link_url, owner = @motv_module_id, archived =
  @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
