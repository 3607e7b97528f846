-- update_MagazineIssue (Database.Update(MagazineIssue)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, subtitle = @sub_title, largesubhead1 = @teaser, photourl1 = @hero_image_url, photocaption1 =
  @photo_caption, byline = @byline, date1 = @posted_date_, intdata1 = @display_posted_date, story = @story, filename =
  @friendly_url, largesubhead = @link_headline, title = @page_title, stringdata2 = @meta_description, stringdata4 =
  @meta_keywords, stringdata5 = @publication_code, stringdata6 = @issue_code, stringdata7 = @issue_title, intdata3 = @issue_year,
  date2 = @on_sale_date, photourl = @issue_cover_image, owner = @button_1_label, author = @button_1_url, address1 =
  @button_2_label, address2 = @button_2_url, city = @button_3_label, state = @button_3_url, smallsubhead1 = @button_4_label,
  columnistphoto = @button_4_url, photocaption2 = @link_1_label, photourl2 = @link_1_url, photocaption3 = @link_2_label, photourl3
  = @link_2_url, intdata4 = @damid, stringdata8 = @issue_article_headline1, stringdata9 = @issue_article_teaser1, stringdata10 =
  @issue_article_image1, stringdata11 = @issue_article_headline2, stringdata12 = @issue_article_teaser2, stringdata13 =
  @issue_article_image2, stringdata14 = @issue_article_headline3, stringdata15 = @issue_article_teaser3, stringdata16 =
  @issue_article_image3, stringdata17 = @issue_article_headline4, stringdata18 = @issue_article_teaser4, stringdata3 =
  @issue_article_image4, smallsubhead = @javascript, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
