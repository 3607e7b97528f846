-- schedule_database.get_daily_episodes (DBConn_BelviTro2): one weekday's airings of a site; @dow a day name or its
-- first three letters (MON, Tuesday ...), @websiteID the site.
SELECT websiteID, sch_Date || ' ' || sch_StartTime AS AirDateTime, sch_ShowKey, sch_ShowTitle, sch_Description, sch_EpisodeTitle,
  sch_EpisodeNumber, sch_IsFirstAiring, sch_ID
FROM Schedule
WHERE websiteID = @websiteID AND UPPER(sch_DayOfWeek) = UPPER(SUBSTR(@dow, 1, 3))
ORDER BY sch_Date, sch_StartTime;
