-- insert_Email (Database.Insert(Email)): a new stories row of category 118, its fields in the columns that the Email mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, subtitle, stringdata2, url,
  association, stringdata4, stringdata5, stringdata6, stringdata7, stringdata8, stringdata11, stringdata9, stringdata12, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (118, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @sub_title, @meta_description,
  @url, @key_, @to, @from, @cc, @bcc, @subject, @placeholders, @html_body, @text_body, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
