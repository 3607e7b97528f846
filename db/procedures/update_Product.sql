-- update_Product (Database.Update(Product)): writes the fields into the stories row @id.
UPDATE stories SET linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, title = @product_name, url = @url,
  stringdata3 = @product_identifier, stringdata4 = @model_number, archived = @is_active, startpublishdate = @startpublishdate,
  endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
