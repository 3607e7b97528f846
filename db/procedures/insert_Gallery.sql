-- insert_Gallery (Database.Insert(Gallery)): a new stories row of category 134, its fields in the columns that the Gallery mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, subtitle, title, stringdata2, filename,
  byline, largesubhead, largesubhead1, story, archived, intdata4, owner, orig_id, startpublishdate, endpublishdate, createdate,
  modifydate)
VALUES (134, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @sub_title, @meta_page_title,
  @meta_description, @friendly_url, @photo_pack_folder, @link_headline, @teaser, @story, @is_active, @is_photopack, @created_by,
  @orig_id, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
