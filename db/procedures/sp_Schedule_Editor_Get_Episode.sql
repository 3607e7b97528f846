-- sp_Schedule_Editor_Get_Episode (Compass's schedule episode editor): the schedule row @episodeID, from the imported but not yet
-- committed rows (Schedule_temp) when @isTemp is 1, else from Schedule.
SELECT * FROM Schedule_temp WHERE IFNULL(@isTemp, '') = '1' AND sch_ID = @episodeID
UNION ALL
SELECT * FROM Schedule WHERE IFNULL(@isTemp, '') <> '1' AND sch_ID = @episodeID;
