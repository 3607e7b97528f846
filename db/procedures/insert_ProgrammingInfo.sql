-- insert_ProgrammingInfo (Database.Insert(ProgrammingInfo)): a new stories row of category 142, its fields in the columns that the ProgrammingInfo mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, stringdata9, date1, date2, date3, date4, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (142, @website, @cms_name, @cms_description, @keywords, @PrimetimeDOW, @StartTime, @EndTime, @On_Tonight_StartTime,
  @On_Tonight_EndTime, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
