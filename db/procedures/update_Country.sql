-- update_Country (Database.Update(Country)): writes the fields into the stories row @id.
UPDATE stories SET keywords = @keywords, linkline = @cms_name, stringdata1 = @cms_description, country = @country, stringdata9 =
  @NiceName, stringdata2 = @isoCode, byline = @CountryCode, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
