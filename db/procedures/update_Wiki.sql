-- update_Wiki (Database.Update(Wiki)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @page_title, subtitle = @sub_title, stringdata2 = @meta_description, url = @url, story = @story,
  archived = @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
