-- update_Show (Database.Update(Show)): writes the fields into the stories row @ID.
UPDATE stories SET intdata2 = @website, filename = @Filename, keywords = @Keywords, linkline = @LinkLine, stringdata1 =
  @CmsDescription, byline = @MetaDescription, title = @Title, stringdata2 = @Teaser, stringdata3 = @Description, photourl1 =
  @DetailHeroImageUrl, photourl = @ListingHeroImageUrl, photourl2 = @ListingImageUrl, photourl3 = @ListingImageHoverUrl,
  stringdata4 = @dvd_thumbnail_image_url, url = @FriendlyUrl, stringdata9 = @LinkUrl, stringdata7 = @FacebookUrl, stringdata8 =
  @TwitterUrl, stringdata10 = @Year, stringdata12 = @Show_Event, stringdata13 = @Javascript, stringdata14 = @ScheduleTitle, author
  = @Sort_by_Title, story = @Story, intdata3 = @Is_Online_Exclusive, archived = @IS_Active, intdata1 = @PremiumSeriesId,
  startpublishdate = @StartPublishDate, endpublishdate = @EndPublishDate, modifydate = GETDATE()
WHERE id = @ID;
