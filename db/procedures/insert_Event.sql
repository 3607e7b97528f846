-- insert_Event (Database.Insert(Event)): a new stories row of category 400, its fields in the columns that the Event mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, smallsubhead, stringdata10, date1, date2, stringdata11, photourl, photourl1,
  photocaption, photourl2, smallsubhead1, story, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (400, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @listing_type, @listing_order, @event_start_date,
  @event_end_date, @javascript, @large_thumbnail_image_url, @small_thumbnail_image_url, @photo_caption, @event_logo,
  @schedule_title, @story, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
