-- insert_ZALTEREX_Angler_Statistics (Database.Insert(ZALTEREX_Angler_Statistics)): a new stories row of category 401, its fields in the columns that the ZALTEREX_Angler_Statistics mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, intdata1, intdata3, intdata4, intdata5, intdata6,
  intdata7, intdata8, intdata9, intdata10, photoheight, photowidth, photoheight1, archived, startpublishdate, endpublishdate,
  createdate, modifydate)
VALUES (401, @website, @cms_name, @cms_description, @keywords, @Angler, @Total_ZALTEREX_Events, @Cup_Apperances,
  @Select_Apperances, @Championship_Apperances, @World_Championship_Apperances, @First_Place_Finishes, @Second_Place_Finishes,
  @Third_Place_Finishes, @Total_Weight_Pounds, @Total_Weight_Ounces, @Total_Wins, @is_active, @startpublishdate, @endpublishdate,
  GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
