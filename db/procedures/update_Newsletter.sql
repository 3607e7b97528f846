-- update_Newsletter (Database.Update(Newsletter)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, title =
  @Title, stringdata2 = @WebsiteLogoSrc, stringdata3 = @Template, stringdata4 = @HeroButtonURL, stringdata5 = @HeroButtonText,
  stringdata6 = @HeroButtonImageSrc, stringdata7 = @Site1LinkURL, stringdata8 = @Site1LinkImageSrc, stringdata9 = @Site2LinkURL,
  stringdata10 = @Site2LinkImageSrc, stringdata11 = @Site3LinkURL, stringdata12 = @Site3LinkImageSrc, stringdata13 = @CSS,
  stringdata14 = @Footer, stringdata15 = @Header, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, archived
  = @Archived, modifydate = GETDATE()
WHERE id = @id;
