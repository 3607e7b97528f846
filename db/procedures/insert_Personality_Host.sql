-- insert_Personality_Host (Database.Insert(Personality_Host)): a new stories row of category 312, its fields in the columns that the Personality_Host mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata4, stringdata5, subtitle, title,
  stringdata2, filename, largesubhead, largesubhead1, photourl, photourl1, photourl2, photocaption, stringdata3, story, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (312, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @first_name, @last_name, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @hero_image_url, @thumbnail_image_url,
  @cutout_image_url, @photo_caption, @personality_type, @story, @is_active, @startpublishdate, @endpublishdate, GETDATE(),
  GETDATE());
SELECT last_insert_rowid() AS id;
