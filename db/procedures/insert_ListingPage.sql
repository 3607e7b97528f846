-- insert_ListingPage (Database.Insert(ListingPage)): a new stories row of category 265, its fields in the columns that the ListingPage mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, photocaption, stringdata10, city, stringdata3, story, stringdata11, stringdata4,
  archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (300, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @listing_type, @listing_order, @listing_layout,
  @feed_url, @story, @javascript, @footer_javascript, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
