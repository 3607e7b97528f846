-- insert_Show (Database.Insert(Show)): a new stories row of category 306, its fields in the columns that the Show mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, filename, keywords, linkline, stringdata1, byline, title, stringdata2, stringdata3,
  photourl1, photourl, photourl2, photourl3, stringdata4, url, stringdata9, stringdata7, stringdata8, stringdata10, stringdata12,
  stringdata13, stringdata14, author, story, intdata3, archived, intdata1, startpublishdate, endpublishdate, createdate,
  modifydate)
VALUES (306, @website, @Filename, @Keywords, @LinkLine, @CmsDescription, @MetaDescription, @Title, @Teaser, @Description,
  @DetailHeroImageUrl, @ListingHeroImageUrl, @ListingImageUrl, @ListingImageHoverUrl, @dvd_thumbnail_image_url, @FriendlyUrl,
  @LinkUrl, @FacebookUrl, @TwitterUrl, @Year, @Show_Event, @Javascript, @ScheduleTitle, @Sort_by_Title, @Story,
  @Is_Online_Exclusive, @IS_Active, @PremiumSeriesId, @StartPublishDate, @EndPublishDate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
