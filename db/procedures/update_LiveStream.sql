-- update_LiveStream (Database.Update(LiveStream)): writes the fields into the stories row @ID.
UPDATE stories SET filename = @Filename, keywords = @Keywords, linkline = @LinkLine, title = @Title, stringdata2 =
  @Episode_Synopsis, photourl = @PosterPhotoURL, photourl1 = @ThumbnailPhotoURL, photourl2 = @HeroPhotoURL, stringdata1 =
  @PreSlate, stringdata8 = @PostSlate, stringdata10 = @ErrorSlate, stringdata11 = @OffSlate, stringdata9 = @HlsUrl, stringdata14 =
  @HdsUrl, headline = @Mp4UrlUrl, stringdata4 = @Rating, stringdata5 = @Duration, stringdata6 = @Broadcast_Status, stringdata16 =
  @FacebookCommentingScript, stringdata17 = @FacebookCommentingEmbed, archived = @IS_Active, intdata1 = @ShowCountdownClock, date1
  = @BroadcastStartDatetime, date2 = @BroadcastEndDatetime, date3 = @WatchNowLinkStartDatetime, date4 = @WatchNowLinkEndDatetime,
  startpublishdate = @StartPublishDate, endpublishdate = @EndPublishDate, modifydate = GETDATE()
WHERE id = @ID;
