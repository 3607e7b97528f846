-- update_Email (Database.Update(Email)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @page_title, subtitle = @sub_title, stringdata2 = @meta_description, url = @url, association =
  @key_, stringdata4 = @to, stringdata5 = @from, stringdata6 = @cc, stringdata7 = @bcc, stringdata8 = @subject, stringdata11 =
  @placeholders, stringdata9 = @html_body, stringdata12 = @text_body, archived = @is_active, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
