-- insert_Newsletter (Database.Insert(Newsletter)): a new stories row of category 322, its fields in the columns that the Newsletter mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, title, stringdata2, stringdata3, stringdata4,
  stringdata5, stringdata6, stringdata7, stringdata8, stringdata9, stringdata10, stringdata11, stringdata12, stringdata13,
  stringdata14, stringdata15, startpublishdate, endpublishdate, archived, createdate, modifydate)
VALUES (322, @website, @cms_name, @cms_description, @keywords, @Title, @WebsiteLogoSrc, @Template, @HeroButtonURL,
  @HeroButtonText, @HeroButtonImageSrc, @Site1LinkURL, @Site1LinkImageSrc, @Site2LinkURL, @Site2LinkImageSrc, @Site3LinkURL,
  @Site3LinkImageSrc, @CSS, @Footer, @Header, @startpublishdate, @endpublishdate, @Archived, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
