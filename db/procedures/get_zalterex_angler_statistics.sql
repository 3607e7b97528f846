-- AnglerStatisticsController.GetById: the statistics record (stories category 401) of the angler @anglerid (intData1).
SELECT * FROM stories WHERE Category = 401 AND intData1 = @anglerid ORDER BY ID DESC LIMIT 1;
