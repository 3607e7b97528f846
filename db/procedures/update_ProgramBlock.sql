-- update_ProgramBlock (Database.Update(ProgramBlock)): writes the fields into the stories row @ID.
UPDATE stories SET intdata2 = @website, filename = @Filename, keywords = @Keywords, linkline = @LinkLine, stringdata1 =
  @CmsDescription, headline = @Headline, title = @Title, subtitle = @SubTitle, stringdata3 = @Teaser, photourl =
  @DetailHeroImageUrl, photocaption = @DetailHeroImageURLCaption, photourl1 = @ListingHeroImageUrl, photocaption1 =
  @ListingHeroImageUrlCaption, url = @FriendlyUrl, story = @Story, stringdata4 = @StartDayOfWeek, date1 = @StartTime, stringdata5
  = @EndDayOfWeek, date2 = @EndTime, archived = @IS_Active, startpublishdate = @StartPublishDate, endpublishdate =
  @EndPublishDate, modifydate = GETDATE()
WHERE id = @ID;
