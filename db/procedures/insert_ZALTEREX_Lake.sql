-- insert_ZALTEREX_Lake (Database.Insert(ZALTEREX_Lake)): a new stories row of category 410, its fields in the columns that the ZALTEREX_Lake mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, intdata3, intdata4, intdata5, intdata6, archived, startpublishdate, endpublishdate,
  createdate, modifydate)
VALUES (410, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @event_id, @event_round_id, @event_day_id,
  @event_day_id_optional, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
