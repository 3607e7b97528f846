-- update_AdTagsDisplay (Database.Update(AdTagsDisplay)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, byline = @ad_type, title = @page_title, url = @url, stringdata10 = @adtag, story = @adtagDFP, archived =
  @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
