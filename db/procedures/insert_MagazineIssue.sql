-- insert_MagazineIssue (Database.Insert(MagazineIssue)): a new stories row of category 412, its fields in the columns that the MagazineIssue mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, subtitle, largesubhead1, photourl1,
  photocaption1, byline, date1, intdata1, story, filename, largesubhead, title, stringdata2, stringdata4, stringdata5,
  stringdata6, stringdata7, intdata3, date2, photourl, owner, author, address1, address2, city, state, smallsubhead1,
  columnistphoto, photocaption2, photourl2, photocaption3, photourl3, intdata4, stringdata8, stringdata9, stringdata10,
  stringdata11, stringdata12, stringdata13, stringdata14, stringdata15, stringdata16, stringdata17, stringdata18, stringdata3,
  smallsubhead, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (412, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @sub_title, @teaser, @hero_image_url,
  @photo_caption, @byline, @posted_date_, @display_posted_date, @story, @friendly_url, @link_headline, @page_title,
  @meta_description, @meta_keywords, @publication_code, @issue_code, @issue_title, @issue_year, @on_sale_date, @issue_cover_image,
  @button_1_label, @button_1_url, @button_2_label, @button_2_url, @button_3_label, @button_3_url, @button_4_label, @button_4_url,
  @link_1_label, @link_1_url, @link_2_label, @link_2_url, @damid, @issue_article_headline1, @issue_article_teaser1,
  @issue_article_image1, @issue_article_headline2, @issue_article_teaser2, @issue_article_image2, @issue_article_headline3,
  @issue_article_teaser3, @issue_article_image3, @issue_article_headline4, @issue_article_teaser4, @issue_article_image4,
  @javascript, @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
