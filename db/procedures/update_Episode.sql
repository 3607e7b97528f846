-- update_Episode (Database.Update(Episode)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata9 = @template_filename, subtitle = @sub_title, title = @meta_title, stringdata2 =
  @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, owner =
  @website_content_source, date1 = @airdatestarttime, date2 = @airdateendtime, stringdata10 = @channel_name, stringdata3 =
  @channel_URL, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate =
  GETDATE()
WHERE id = @id;
