-- update_NewsletterItems (Database.Update(NewsletterItems)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @Headline, smallsubhead = @SubHeadline, stringdata2 = @ItemType, stringdata3 = @Teaser, stringdata4 = @ItemImageSrc, stringdata5
  = @ItemURL, stringdata6 = @ButtonImageSrc, stringdata7 = @ButtonText, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, archived = @Archived, modifydate = GETDATE()
WHERE id = @id;
