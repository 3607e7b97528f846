-- sp_Schedule_ShowTitle_Results_Get (Admin/ScheduleImportWebService.searchShows): the shows (stories category 306) of website @websiteID
-- whose title holds @input: id and title, by title.
SELECT ID, Title FROM stories WHERE Category = 306 AND intData2 = @websiteID AND Title LIKE '%' || @input || '%' ORDER BY Title;
