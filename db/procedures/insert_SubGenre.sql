-- insert_SubGenre (Database.Insert(SubGenre)): a new stories row of category 114, its fields in the columns that the SubGenre mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, url, stringdata2, photourl, photourl1,
  photourl2, photourl3, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (114, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @url, @meta_description,
  @poster_image_url, @thumbnail_image_url, @hero_image_url, @link_url, @is_active, @startpublishdate, @endpublishdate, GETDATE(),
  GETDATE());
SELECT last_insert_rowid() AS id;
