-- insert_Product (Database.Insert(Product)): a new stories row of category 416, its fields in the columns that the Product mapper reads;
-- returns the new id.
INSERT INTO stories (category, linkline, stringdata1, keywords, title, url, stringdata3, stringdata4, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (416, @cms_name, @cms_description, @keywords, @product_name, @url, @product_identifier, @model_number, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
