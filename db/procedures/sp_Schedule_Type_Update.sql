-- sp_Schedule_Type_Update (Admin/ScheduleImportWebService.setType): the type code of the imported schedule row @schedID.
INSERT OR REPLACE INTO Schedule_temp_type (sch_ID, sch_TypeCD) VALUES (@schedID, @typeCD);
