-- insert_Photo (Database.Insert(Photo)): a new stories row of category 200, its fields in the columns that the Photo mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, subtitle, title, stringdata2, filename,
  largesubhead, largesubhead1, byline, story, photocaption, photowidth3, photoheight3, photourl, photowidth, photoheight,
  intdata3, intdata4, photourl2, photowidth2, photoheight2, intdata5, intdata6, photourl1, photowidth1, photoheight1, intdata7,
  intdata8, stringdata3, intdata10, intdata9, photourl3, photocaption1, orig_id, archived, startpublishdate, endpublishdate,
  address1, createdate, modifydate)
VALUES (200, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @sub_title, @meta_page_title,
  @meta_description, @filename, @link_headline, @teaser, @photo_credit, @story, @orginal_image_url, @orginal_image_url_width,
  @orginal_image_url_height, @hero_image_url, @hero_image_url_width, @hero_image_url_height, @hero_image_url_x, @hero_image_url_y,
  @large_thumbnail_image_url, @large_thumbnail_image_url_width, @large_thumbnail_image_url_height, @large_thumbnail_image_url_x,
  @large_thumbnail_image_url_y, @in_page_crop_url, @in_page_crop_url_width, @in_page_crop_url_height, @in_page_crop_url_x,
  @in_page_crop_url_y, @promo_image_url, @add_overlay, @exclude_from_galleries, @small_thumbnail_image_url, @unused_image_url,
  @orig_id, @is_active, @startpublishdate, @endpublishdate, @created_by, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
