-- update_ProgrammingInfo (Database.Update(ProgrammingInfo)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, stringdata9 =
  @PrimetimeDOW, date1 = @StartTime, date2 = @EndTime, date3 = @On_Tonight_StartTime, date4 = @On_Tonight_EndTime, archived =
  @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
