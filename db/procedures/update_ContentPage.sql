-- update_ContentPage (Database.Update(ContentPage)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata9 = @template_filename, subtitle = @sub_title, title = @meta_title, stringdata2 =
  @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, date1 = @posted_date_,
  intdata3 = @display_posted_date, byline = @byline, owner = @website_content_source, story = @story, country = @css_body_tag,
  stringdata11 = @javascripttop, stringdata12 = @javascriptbottom, archived = @is_active, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
