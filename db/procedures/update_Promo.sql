-- update_Promo (Database.Update(Promo)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @page_title, largesubhead1 = @description, photourl = @image_url, photourl1 =
  @background_image_url, photourl3 = @background_image_url_sm, photourl2 = @logo_image_url, largesubhead = @link_text, url =
  @url_link_to_item, stringdata3 = @url_target, smallsubhead1 = @video_url, columnistphoto = @time_text, byline = @style, author =
  @color, owner = @marker_text, stringdata2 = @promotype, stringdata4 = @html, intdata1 = @is_this_a_show, archived = @is_active,
  startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
