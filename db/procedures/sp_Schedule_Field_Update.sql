-- sp_Schedule_Field_Update (Admin/ScheduleImportWebService.Save): sets column number @col (as SQL Server numbers a table's columns,
-- from 1 = sch_ID) of the imported schedule row @id to @value.
UPDATE Schedule_temp SET
  websiteID = CASE @col WHEN 2 THEN @value ELSE websiteID END, sch_Channel = CASE @col WHEN 3 THEN @value ELSE sch_Channel END,
  sch_Date = CASE @col WHEN 4 THEN @value ELSE sch_Date END, sch_DayOfWeek = CASE @col WHEN 5 THEN @value ELSE sch_DayOfWeek END,
  sch_StartTime = CASE @col WHEN 6 THEN @value ELSE sch_StartTime END, sch_ShowTitle = CASE @col WHEN 7 THEN @value ELSE sch_ShowTitle END,
  sch_EpisodeTitle = CASE @col WHEN 8 THEN @value ELSE sch_EpisodeTitle END,
  sch_Description = CASE @col WHEN 9 THEN @value ELSE sch_Description END,
  sch_IsFirstAiring = CASE @col WHEN 10 THEN @value ELSE sch_IsFirstAiring END,
  sch_SeasonNumber = CASE @col WHEN 11 THEN @value ELSE sch_SeasonNumber END,
  sch_EpisodeNumber = CASE @col WHEN 12 THEN @value ELSE sch_EpisodeNumber END,
  sch_BroadcastYear = CASE @col WHEN 13 THEN @value ELSE sch_BroadcastYear END,
  sch_Duration = CASE @col WHEN 14 THEN @value ELSE sch_Duration END, sch_ShowKey = CASE @col WHEN 15 THEN @value ELSE sch_ShowKey END,
  sch_Timezone = CASE @col WHEN 16 THEN @value ELSE sch_Timezone END, sch_EndTime = CASE @col WHEN 17 THEN @value ELSE sch_EndTime END,
  sch_ImportDate = CASE @col WHEN 18 THEN @value ELSE sch_ImportDate END
WHERE sch_ID = @id AND @col BETWEEN 2 AND 18;
