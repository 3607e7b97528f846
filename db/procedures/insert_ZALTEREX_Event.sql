-- insert_ZALTEREX_Event (Database.Insert(ZALTEREX_Event)): a new stories row of category 400, its fields in the columns that the ZALTEREX_Event mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, photocaption, stringdata10, stringdata3, date1, date2, intdata3, intdata4, intdata5,
  intdata6, intdata7, intdata8, stringdata11, photourl2, photourl3, archived, startpublishdate, endpublishdate, createdate,
  modifydate)
VALUES (IFNULL(NULLIF(@category, 0), 400), @website, @cms_name, @cms_description, @keywords, @display_name_headline,
  @template_filename, @sub_title, @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @listing_type,
  @listing_order, @feed_url, @event_start_date, @event_end_date, @event_type, @tournament_status, @current_round,
  @scoring_event_id, @cup_cutline_suddendeath_day_5, @cup_cutline_suddendeath_day_6, @javascript, @large_thumbnail_image_url,
  @small_thumbnail_image_url, @is_active, @startpublishdate, @endpublishdate, IFNULL(@createdate, GETDATE()), IFNULL(@modifydate,
  GETDATE()));
SELECT last_insert_rowid() AS id;
