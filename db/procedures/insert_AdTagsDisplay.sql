-- insert_AdTagsDisplay (Database.Insert(AdTagsDisplay)): a new stories row of category 106, its fields in the columns that the AdTagsDisplay mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, byline, title, url, stringdata10, story,
  archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (106, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @ad_type, @page_title, @url, @adtag,
  @adtagDFP, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
