-- update_AutoTextLink (Database.Update(AutoTextLink)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @keyword_or_phrase, url = @url, columnistphoto = @url_target, archived = @is_active, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
