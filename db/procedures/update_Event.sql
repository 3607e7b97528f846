-- update_Event (Database.Update(Event)): writes the fields into the stories row @ID.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata9 = @template_filename, subtitle = @sub_title, title = @meta_title, stringdata2 =
  @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, smallsubhead =
  @listing_type, stringdata10 = @listing_order, date1 = @event_start_date, date2 = @event_end_date, stringdata11 = @javascript,
  photourl = @large_thumbnail_image_url, photourl1 = @small_thumbnail_image_url, photocaption = @photo_caption, photourl2 =
  @event_logo, smallsubhead1 = @schedule_title, story = @story, archived = @is_active, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @ID;
