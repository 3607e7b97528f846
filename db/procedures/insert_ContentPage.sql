-- insert_ContentPage (Database.Insert(ContentPage)): a new stories row of category 304, its fields in the columns that the ContentPage mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata9, subtitle, title, stringdata2,
  filename, largesubhead, largesubhead1, date1, intdata3, byline, owner, story, country, stringdata11, stringdata12, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (304, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @template_filename, @sub_title,
  @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @posted_date_, @display_posted_date, @byline,
  @website_content_source, @story, @css_body_tag, @javascripttop, @javascriptbottom, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
