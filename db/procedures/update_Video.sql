-- update_Video (Database.Update(Video)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, subtitle = @sub_title, title = @meta_page_title, stringdata2 = @meta_description, filename =
  @friendly_url, largesubhead = @link_headline, stringdata9 = COALESCE(@promo_headline, @episode_year), largesubhead1 = @teaser,
  story = @story, photourl = @hero_image_url, photourl1 = @thumbnail_image_url, photourl2 = @large_thumbnail_image_url, photourl3
  = @small_thumbnail_image_url, photocaption = @alt1_thumbnail_image_url, photocaption1 = @alt2_thumbnail_image_url, url =
  @source_file_name, stringdata3 = @hls_url_apple, stringdata4 = @hds_url_flash, stringdata5 = @mp4_url_no_flash, intdata1 =
  @show, intdata6 = @video_category, intdata3 = @season_number, intdata4 = @episode_number, stringdata11 = @akamai_callback_id_,
  stringdata7 = @rating, stringdata8 = @duration_, intdata5 = @enable_closed_captioning_, stringdata6 = @closed_captioning_url,
  date1 = @first_air_date, date2 = @last_air_date, date3 = @last_run_1st_season, columnistphoto = @definition, stringdata12 =
  @javascript, zipcode = @transcode_status, address1 = @transcode_message, country = @transcode_guid, date4 = @identified_time,
  date5 = @transcoded_time, date6 = @errored_time, owner = @source_filename, phone = @source_file_size, archived = @is_active,
  startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
