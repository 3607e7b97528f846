-- insert_PressRelease (Database.Insert(PressRelease)): a new stories row of category 318, its fields in the columns that the PressRelease mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, date1, intdata3, byline, story, archived, startpublishdate, endpublishdate, createdate,
  modifydate)
VALUES (318, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @posted_date_, @display_posted_date, @byline, @story,
  @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
