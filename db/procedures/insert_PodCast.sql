-- insert_PodCast (Database.Insert(PodCast)): a new stories row of category 204, its fields in the columns that the PodCast mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, stringdata2, filename, largesubhead,
  largesubhead1, photourl, photourl1, stringdata3, url, intdata4, intdata1, archived, startpublishdate, endpublishdate,
  createdate, modifydate)
VALUES (204, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @meta_page_title, @meta_description,
  @friendly_url, @link_headline, @teaser, @hero_image_url, @thumbnail_image_url, @media_type, @media_url, @episode_number, @show,
  @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
