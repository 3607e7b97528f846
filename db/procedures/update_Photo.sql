-- update_Photo (Database.Update(Photo)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, subtitle = @sub_title, title = @meta_page_title, stringdata2 = @meta_description, filename = @filename,
  largesubhead = @link_headline, largesubhead1 = @teaser, byline = @photo_credit, story = @story, photocaption =
  @orginal_image_url, photowidth3 = @orginal_image_url_width, photoheight3 = @orginal_image_url_height, photourl =
  @hero_image_url, photowidth = @hero_image_url_width, photoheight = @hero_image_url_height, intdata3 = @hero_image_url_x,
  intdata4 = @hero_image_url_y, photourl2 = @large_thumbnail_image_url, photowidth2 = @large_thumbnail_image_url_width,
  photoheight2 = @large_thumbnail_image_url_height, intdata5 = @large_thumbnail_image_url_x, intdata6 =
  @large_thumbnail_image_url_y, photourl1 = @in_page_crop_url, photowidth1 = @in_page_crop_url_width, photoheight1 =
  @in_page_crop_url_height, intdata7 = @in_page_crop_url_x, intdata8 = @in_page_crop_url_y, stringdata3 = @promo_image_url,
  intdata10 = @add_overlay, intdata9 = @exclude_from_galleries, photourl3 = @small_thumbnail_image_url, photocaption1 =
  @unused_image_url, orig_id = @orig_id, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, address1 = @created_by, modifydate = GETDATE()
WHERE id = @id;
