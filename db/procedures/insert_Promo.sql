-- insert_Promo (Database.Insert(Promo)): a new stories row of category 110, its fields in the columns that the Promo mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, largesubhead1, photourl, photourl1,
  photourl3, photourl2, largesubhead, url, stringdata3, smallsubhead1, columnistphoto, byline, author, owner, stringdata2,
  stringdata4, intdata1, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (110, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @description, @image_url,
  @background_image_url, @background_image_url_sm, @logo_image_url, @link_text, @url_link_to_item, @url_target, @video_url,
  @time_text, @style, @color, @marker_text, @promotype, @html, @is_this_a_show, @is_active, @startpublishdate, @endpublishdate,
  GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
