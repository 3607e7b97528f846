-- Database.Get(id): the stories row @id, whatever its type and state.
SELECT * FROM stories WHERE ID = @id;
