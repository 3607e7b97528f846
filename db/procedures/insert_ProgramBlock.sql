-- insert_ProgramBlock (Database.Insert(ProgramBlock)): a new stories row of category 316, its fields in the columns that the ProgramBlock mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, filename, keywords, linkline, stringdata1, headline, title, subtitle, stringdata3,
  photourl, photocaption, photourl1, photocaption1, url, story, stringdata4, date1, stringdata5, date2, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (316, @website, @Filename, @Keywords, @LinkLine, @CmsDescription, @Headline, @Title, @SubTitle, @Teaser,
  @DetailHeroImageUrl, @DetailHeroImageURLCaption, @ListingHeroImageUrl, @ListingHeroImageUrlCaption, @FriendlyUrl, @Story,
  @StartDayOfWeek, @StartTime, @EndDayOfWeek, @EndTime, @IS_Active, @StartPublishDate, @EndPublishDate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
