-- update_ZALTEREX_Lake (Database.Update(ZALTEREX_Lake)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata9 = @template_filename, subtitle = @sub_title, title = @meta_title, stringdata2 =
  @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, intdata3 = @event_id,
  intdata4 = @event_round_id, intdata5 = @event_day_id, intdata6 = @event_day_id_optional, archived = @is_active, startpublishdate
  = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
