-- insert_Vendor (Database.Insert(Vendor)): a new stories row of category 414, its fields in the columns that the Vendor mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, subtitle, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (414, @website, @cms_name, @cms_description, @keywords, @vendor_name, @vendor_website, @is_active, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
