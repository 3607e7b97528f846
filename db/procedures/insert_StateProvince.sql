-- insert_StateProvince (Database.Insert(StateProvince)): a new stories row of category 124, its fields in the columns that the StateProvince mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, state, title, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (124, @website, @cms_name, @cms_description, @keywords, @State, @Abrreviation, @CountryIsoCode, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
