-- Database.GetbyLinkline: the rows whose CMS name (LinkLine) is @linkline.
SELECT * FROM stories WHERE LinkLine = @linkline ORDER BY ID;
