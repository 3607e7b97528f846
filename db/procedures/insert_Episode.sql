-- insert_Episode (Database.Insert(Episode)): a new stories row of category 308, its fields in the columns that the Episode mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, owner, date1, date2, stringdata10, stringdata3, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (308, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @website_content_source, @airdatestarttime,
  @airdateendtime, @channel_name, @channel_URL, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
