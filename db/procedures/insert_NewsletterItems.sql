-- insert_NewsletterItems (Database.Insert(NewsletterItems)): a new stories row of category 324, its fields in the columns that the NewsletterItems mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, smallsubhead, stringdata2, stringdata3,
  stringdata4, stringdata5, stringdata6, stringdata7, startpublishdate, endpublishdate, archived, createdate, modifydate)
VALUES (324, @website, @cms_name, @cms_description, @keywords, @Headline, @SubHeadline, @ItemType, @Teaser, @ItemImageSrc,
  @ItemURL, @ButtonImageSrc, @ButtonText, @startpublishdate, @endpublishdate, @Archived, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
