-- update_Personality_Host (Database.Update(Personality_Host)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata4 = @first_name, stringdata5 = @last_name, subtitle = @sub_title, title = @meta_title,
  stringdata2 = @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, photourl =
  @hero_image_url, photourl1 = @thumbnail_image_url, photourl2 = @cutout_image_url, photocaption = @photo_caption, stringdata3 =
  @personality_type, story = @story, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
