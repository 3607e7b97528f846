-- update_PodCast (Database.Update(PodCast)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @meta_page_title, stringdata2 = @meta_description, filename = @friendly_url, largesubhead =
  @link_headline, largesubhead1 = @teaser, photourl = @hero_image_url, photourl1 = @thumbnail_image_url, stringdata3 =
  @media_type, url = @media_url, intdata4 = @episode_number, intdata1 = @show, archived = @is_active, startpublishdate =
  @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
