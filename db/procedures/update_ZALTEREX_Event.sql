-- update_ZALTEREX_Event (Database.Update(ZALTEREX_Event)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata9 = @template_filename, subtitle = @sub_title, title = @meta_title, stringdata2 =
  @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, photocaption =
  @listing_type, stringdata10 = @listing_order, stringdata3 = @feed_url, date1 = @event_start_date, date2 = @event_end_date,
  intdata3 = @event_type, intdata4 = @tournament_status, intdata5 = @current_round, intdata6 = @scoring_event_id, intdata7 =
  @cup_cutline_suddendeath_day_5, intdata8 = @cup_cutline_suddendeath_day_6, stringdata11 = @javascript, photourl2 =
  @large_thumbnail_image_url, photourl3 = @small_thumbnail_image_url, archived = @is_active, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
