-- Database.GetByIDWebsite: the stories row @id if it belongs to website @websiteid (intData2).
SELECT * FROM stories WHERE ID = @id AND intData2 = @websiteid;
