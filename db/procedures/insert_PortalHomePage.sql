-- insert_PortalHomePage (Database.Insert(PortalHomePage)): a new stories row of category 330, its fields in the columns that the PortalHomePage mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, photocaption, stringdata10, city, stringdata3, association, story, stringdata11,
  archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (330, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @listing_type, @listing_order, @listing_layout,
  @feed_url, @ticker_brand_text, @story, @javascript, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
