-- Database.GetByOrigID: the rows imported from the old item @orig_id.
SELECT * FROM stories WHERE orig_id = @orig_id ORDER BY ID;
