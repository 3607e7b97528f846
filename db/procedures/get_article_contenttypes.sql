-- Helper.GetArticleContentTypes: the content types of the article @id, its own (intData8) first, then those related to it.
SELECT intData8 AS contenttype FROM stories WHERE ID = @id AND IFNULL(intData8, 0) > 0
UNION ALL
SELECT RelatedID FROM RelatedContent WHERE ContentID = @id AND ContentType = 138;
