-- insert_Country (Database.Insert(Country)): a new stories row of category 122, its fields in the columns that the Country mapper reads;
-- returns the new id.
INSERT INTO stories (category, keywords, linkline, stringdata1, country, stringdata9, stringdata2, byline, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (122, @keywords, @cms_name, @cms_description, @country, @NiceName, @isoCode, @CountryCode, @startpublishdate,
  @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
