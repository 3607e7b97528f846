-- insert_MagazineHomePage (Database.Insert(MagazineHomePage)): a new stories row of category 326, its fields in the columns that the MagazineHomePage mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, photocaption, stringdata10, city, stringdata3, story, author, owner, url, address1,
  stringdata11, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (326, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @listing_type, @listing_order, @listing_layout,
  @feed_url, @story, @genre_magazine_label, @specalized_magazine_label, @newsstand_url, @video_listing_url, @javascript,
  @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
