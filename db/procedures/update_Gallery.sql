-- update_Gallery (Database.Update(Gallery)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, subtitle = @sub_title, title = @meta_page_title, stringdata2 = @meta_description, filename =
  @friendly_url, byline = @photo_pack_folder, largesubhead = @link_headline, largesubhead1 = @teaser, story = @story, archived =
  @is_active, intdata4 = @is_photopack, owner = @created_by, orig_id = @orig_id, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
