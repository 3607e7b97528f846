-- update_Sponsor (Database.Update(Sponsor)): writes the fields into the stories row @ID.
UPDATE stories SET intdata2 = @Website, filename = @Filename, keywords = @Keywords, linkline = @LinkLine, stringdata1 =
  @CmsDescription, byline = @MetaDescription, title = @SponsorName, stringdata2 = @Description, photourl = @ImageUrl_Large,
  photourl1 = @ImageUrl_Small, photocaption = @PhotoCaption, url = @FriendlyUrl, stringdata3 = @LinkUrl, stringdata4 =
  @LinkTarget, stringdata5 = @FacebookUrl, stringdata6 = @TwitterUrl, stringdata7 = @Sponsor_Type, archived = @IS_Active,
  startpublishdate = @StartPublishDate, endpublishdate = @EndPublishDate, modifydate = GETDATE()
WHERE id = @ID;
