-- schedulepage.aspx (GetScheduleXml, through DBConn_BelviTro2 / DBConn_DalmeDex): the week's airings of the Schedule table from
-- today on, under both column sets the page reads (website 1263: Show, AirDateTime, EpisodeTitle, EpisodeDescription, ShowKey, IsNew;
-- website 1262: sch_ShowTitle, sch_AirDateTime, sch_EpisodeTitle, sch_Description, sch_ShowKey); the key matched against the
-- shows' schedule titles is the airing's show title. schedule_database.get_weekly_episodes (episodes_service.get_block_episodes) reads the
-- same columns, EpisodeNumber and the airing's id as ScheduleID. The air times are datetimes, as SQL Server answers them: datetime() writes
-- a start time of HH:MM or HH:MM:SS as the stand-in's datetime text.
SELECT sch_ShowTitle AS Show, datetime(sch_Date || ' ' || sch_StartTime) AS AirDateTime, sch_EpisodeTitle AS EpisodeTitle,
  sch_Description AS EpisodeDescription, sch_ShowTitle AS ShowKey,
  CASE WHEN sch_IsFirstAiring = 1 THEN 'True' ELSE 'False' END AS IsNew,
  sch_ShowTitle, datetime(sch_Date || ' ' || sch_StartTime) AS sch_AirDateTime, sch_EpisodeTitle, sch_Description,
  sch_ShowTitle AS sch_ShowKey, sch_EpisodeNumber AS EpisodeNumber, sch_ID AS ScheduleID
FROM Schedule WHERE sch_Date >= date('now', 'localtime') AND sch_Date < date('now', 'localtime', '+7 days')
ORDER BY sch_Date, sch_StartTime;
