-- Database.Delete(id): removes the stories row @id (its RelatedContent links are removed by Unrelate).
DELETE FROM stories WHERE ID = @id;
