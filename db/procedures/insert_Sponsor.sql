-- insert_Sponsor (Database.Insert(Sponsor)): a new stories row of category 310, its fields in the columns that the Sponsor mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, filename, keywords, linkline, stringdata1, byline, title, stringdata2, photourl,
  photourl1, photocaption, url, stringdata3, stringdata4, stringdata5, stringdata6, stringdata7, archived, startpublishdate,
  endpublishdate, createdate, modifydate)
VALUES (310, @Website, @Filename, @Keywords, @LinkLine, @CmsDescription, @MetaDescription, @SponsorName, @Description,
  @ImageUrl_Large, @ImageUrl_Small, @PhotoCaption, @FriendlyUrl, @LinkUrl, @LinkTarget, @FacebookUrl, @TwitterUrl, @Sponsor_Type,
  @IS_Active, @StartPublishDate, @EndPublishDate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
