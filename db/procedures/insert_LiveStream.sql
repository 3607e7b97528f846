-- insert_LiveStream (Database.Insert(LiveStream)): a new stories row of category 208, its fields in the columns that the LiveStream mapper reads;
-- returns the new id.
INSERT INTO stories (category, filename, keywords, linkline, title, stringdata2, photourl, photourl1, photourl2, stringdata1,
  stringdata8, stringdata10, stringdata11, stringdata9, stringdata14, headline, stringdata4, stringdata5, stringdata6,
  stringdata16, stringdata17, archived, intdata1, date1, date2, date3, date4, startpublishdate, endpublishdate, createdate,
  modifydate)
VALUES (208, @Filename, @Keywords, @LinkLine, @Title, @Episode_Synopsis, @PosterPhotoURL, @ThumbnailPhotoURL, @HeroPhotoURL,
  @PreSlate, @PostSlate, @ErrorSlate, @OffSlate, @HlsUrl, @HdsUrl, @Mp4UrlUrl, @Rating, @Duration, @Broadcast_Status,
  @FacebookCommentingScript, @FacebookCommentingEmbed, @IS_Active, @ShowCountdownClock, @BroadcastStartDatetime,
  @BroadcastEndDatetime, @WatchNowLinkStartDatetime, @WatchNowLinkEndDatetime, @StartPublishDate, @EndPublishDate, GETDATE(),
  GETDATE());
SELECT last_insert_rowid() AS id;
