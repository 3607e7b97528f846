-- update_ZALTEREX_Angler_Statistics (Database.Update(ZALTEREX_Angler_Statistics)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, intdata1 =
  @Angler, intdata3 = @Total_ZALTEREX_Events, intdata4 = @Cup_Apperances, intdata5 = @Select_Apperances, intdata6 =
  @Championship_Apperances, intdata7 = @World_Championship_Apperances, intdata8 = @First_Place_Finishes, intdata9 =
  @Second_Place_Finishes, intdata10 = @Third_Place_Finishes, photoheight = @Total_Weight_Pounds, photowidth =
  @Total_Weight_Ounces, photoheight1 = @Total_Wins, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
