-- sp_Schedule_Type_Update (Admin/ScheduleImportWebService.setType): the type code of the imported schedule row @schedID.
UPDATE Schedule_temp SET sch_TypeCD = @typeCD WHERE sch_ID = @schedID;
