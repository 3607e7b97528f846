-- Database.Insert(Video): a new video (stories category 202) in the columns its mapper reads; returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, subtitle, title, stringdata2, filename,
  largesubhead, stringdata9, largesubhead1, story, photourl, photourl1, photourl2, photourl3, photocaption, photocaption1, url,
  stringdata3, stringdata4, stringdata5, intdata1, intdata6, intdata3, intdata4, stringdata11, stringdata7, stringdata8, intdata5,
  stringdata6, date1, date2, date3, columnistphoto, stringdata12, zipcode, address1, country, date4, date5, date6, owner, phone,
  archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (202, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @sub_title, @meta_page_title,
  @meta_description, @friendly_url, @link_headline, IFNULL(NULLIF(@promo_headline, ''), @episode_year), @teaser, @story,
  @hero_image_url, @thumbnail_image_url, @large_thumbnail_image_url, @small_thumbnail_image_url, @alt1_thumbnail_image_url,
  @alt2_thumbnail_image_url, @source_file_name, @hls_url_apple, @hds_url_flash, @mp4_url_no_flash, @show, @video_category,
  @season_number, @episode_number, @akamai_callback_id_, @rating, @duration_, @enable_closed_captioning_, @closed_captioning_url,
  @first_air_date, @last_air_date, @last_run_1st_season, @definition, @javascript, @transcode_status, @transcode_message,
  @transcode_guid, @identified_time, @transcoded_time, @errored_time, @source_filename, @source_file_size, @is_active,
  @startpublishdate, @endpublishdate, datetime('now', 'localtime'), datetime('now', 'localtime'));
SELECT last_insert_rowid() AS id;
