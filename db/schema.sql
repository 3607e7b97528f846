
-- Akamai transcoding callbacks (EvleTra/Web/admin/AkamaiVideoToCompass*.cs through Elsavel.Compass).
CREATE TABLE IF NOT EXISTS akamai_access (id integer PRIMARY KEY, date_created datetime, IP nvarchar(500), Info nvarchar(max));
CREATE TABLE IF NOT EXISTS akamai_callback (id integer PRIMARY KEY, date_created datetime, data_dump nvarchar(max), action nvarchar(100),
  collectionName nvarchar(255), deliveryBaseURL nvarchar(1000), derivatives nvarchar(max), errorCode nvarchar(100), foreignID nvarchar(255),
  libraryID nvarchar(255), libraryName nvarchar(255), mediaId nvarchar(255), objectId nvarchar(255), resultCode nvarchar(100),
  resultDescription nvarchar(max), sourceFileName nvarchar(500), sourceLengthSeconds int, status nvarchar(100), transcodingJobId nvarchar(255),
  watchFolderId nvarchar(255), workspaceId nvarchar(255), compass_video_id int);
CREATE TABLE IF NOT EXISTS akamai_derivatives (id integer PRIMARY KEY, akamai_callback_id int, date_created datetime, audioBitRateKbps nvarchar(50),
  frameHeight nvarchar(50), frameWidth nvarchar(50), path nvarchar(1000), videoBitRateKbps nvarchar(50));

-- TV schedule rows (written by Admin/ScheduleImportWebService, read by GetDaySchedule through DBConn_BelviTro2).
CREATE TABLE IF NOT EXISTS Schedule (sch_ID nvarchar(50), websiteID int, sch_Channel nvarchar(50), sch_Date nvarchar(10), sch_DayOfWeek nvarchar(10),
  sch_StartTime nvarchar(8), sch_ShowTitle nvarchar(500), sch_EpisodeTitle nvarchar(500), sch_Description nvarchar(max), sch_IsFirstAiring bit,
  sch_SeasonNumber nvarchar(10), sch_EpisodeNumber nvarchar(10), sch_BroadcastYear nvarchar(10), sch_Duration nvarchar(10), sch_ShowKey int,
  sch_Timezone nvarchar(10), sch_EndTime nvarchar(8), sch_ImportDate nvarchar(10));

-- Every content item of the site (websites, articles, videos, shows, menus ...) is a row of stories; Category tells its type
-- (Website 100, Photo 200, Video 202, Articles 302, Show 306 ...). The Elsavel.Data mappers read the generic columns by name.
-- Archived is the item's "is active" flag; the published window is StartPublishDate..EndPublishDate.
CREATE TABLE IF NOT EXISTS stories (ID integer PRIMARY KEY AUTOINCREMENT, Category int, Filename nvarchar(500), LinkLine nvarchar(500),
  Headline nvarchar(1000), Byline nvarchar(1000), ColumnistPhoto nvarchar(1000), PhotoUrl nvarchar(1000), PhotoCaption nvarchar(1000),
  PhotoHeight int, PhotoWidth int, Largesubhead1 nvarchar(max), LargeSubhead nvarchar(max), PhotoUrl1 nvarchar(1000),
  SmallSubhead1 nvarchar(max), SmallSubhead nvarchar(max), PhotoCaption1 nvarchar(1000), PhotoHeight1 int, PhotoWidth1 int,
  PhotoUrl2 nvarchar(1000), PhotoCaption2 nvarchar(1000), PhotoHeight2 int, PhotoWidth2 int, PhotoUrl3 nvarchar(1000),
  PhotoCaption3 nvarchar(1000), PhotoHeight3 int, PhotoWidth3 int, Title nvarchar(1000), SubTitle nvarchar(1000), Keywords nvarchar(max),
  StringData1 nvarchar(max), Date1 datetime, Date2 datetime, Date3 datetime, Date4 datetime, Date5 datetime, Date6 datetime,
  Date7 datetime, Date8 datetime, StringData2 nvarchar(max), StringData3 nvarchar(max), StringData4 nvarchar(max),
  StringData5 nvarchar(max), StringData6 nvarchar(max), StringData7 nvarchar(max), Author nvarchar(500), Owner nvarchar(500),
  Address1 nvarchar(1000), Address2 nvarchar(1000), City nvarchar(255), State nvarchar(255), Zipcode nvarchar(255), Country nvarchar(255),
  Phone nvarchar(255), URL nvarchar(1000), intData1 int, StringData8 nvarchar(max), StringData9 nvarchar(max), RealData1 float,
  StringData10 nvarchar(max), StringData11 nvarchar(max), StringData12 nvarchar(max), StringData13 nvarchar(max),
  StringData14 nvarchar(max), StringData15 nvarchar(max), StringData16 nvarchar(max), StringData17 nvarchar(max), intData2 int,
  intData3 int, intData4 int, intData5 int, intData6 int, intData7 int, intData8 int, RealData2 float, intData9 int,
  StringData18 nvarchar(max), intData10 int, Story nvarchar(max), Sequence int, Association nvarchar(500),
  CreateDate datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')),
  ModifyDate datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')), ExpireDate datetime, Active int DEFAULT 1,
  Archived int DEFAULT 1, Locked int DEFAULT 0, LockedBy nvarchar(255), LastLockDate datetime, StartPublishDate datetime,
  EndPublishDate datetime, RealData3 float, reaDaat4 float, RealData5 float, RealData6 float, RealData7 float, orig_id int);
CREATE INDEX IF NOT EXISTS stories_category ON stories (Category, intData2);
CREATE INDEX IF NOT EXISTS stories_linkline ON stories (LinkLine);

-- Links between content items: the item ContentID has the item RelatedID (of category ContentType) related to it, in the slot
-- SubContentType (-1 in a call means any slot), in the order Sequence.
CREATE TABLE IF NOT EXISTS RelatedContent (ID integer PRIMARY KEY AUTOINCREMENT, ContentType int, SubContentType int, ContentID int,
  RelatedID int, Sequence int, DateTime datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')));
CREATE INDEX IF NOT EXISTS relatedcontent_content ON RelatedContent (ContentID, ContentType);
CREATE INDEX IF NOT EXISTS relatedcontent_related ON RelatedContent (RelatedID);

-- vw_ArticleListing (read by the site's own SQL and the get_articlelisting_* procedures): the published articles (category
-- 302) with the columns of the ArticleListing mapper. Filename falls back to the headline made URL-like, as in the site's
-- SQL; the hero photo is the first photo in the article's slot 2, the sponsor the first in slot 11, the video the first in
-- slot 8, the podcast slot is 20. genre_id is the genre whose slot 3 holds the article's content type (else the content
-- type itself when some item relates it), as in Editorial_Preview's query.
CREATE VIEW IF NOT EXISTS vw_ArticleListing AS
SELECT a.ID AS id,
  CASE WHEN IFNULL(a.Filename, '') = '' THEN replace(replace(replace(replace(replace(replace(replace(replace(rtrim(lower(a.LargeSubhead)), ' ', '-'),
    '...', ''), '''', ''), ':', ''), '?', ''), '!', ''), '#', ''), '.', '') ELSE a.Filename END AS Filename,
  a.LargeSubhead, a.Largesubhead1, a.SubTitle, a.Date1, a.intData2, a.intData3, a.intData4, a.intData5, a.intData7, a.intData8,
  a.intData9, a.intData10, a.StringData4 AS parentwebsite, a.StringData5 AS parentwebsiteurl, a.Story, a.Keywords, a.Byline,
  a.StringData6 AS qr_code, IFNULL(a.PhotoHeight1, 0) AS is_premium_article, IFNULL(a.PhotoHeight2, 0) AS exclude_from_rss_feed,
  a.StartPublishDate, a.EndPublishDate, a.ModifyDate,
  p.PhotoUrl, p.PhotoUrl1, p.PhotoUrl2, p.PhotoUrl3, p.PhotoCaption, p.PhotoCaption1, p.ID AS photo_id,
  IFNULL(p.StringData3, '') AS fullWidth_promo_url,
  (SELECT RelatedID FROM RelatedContent WHERE ContentID = a.ID AND ContentType = 312 ORDER BY Sequence, ID LIMIT 1) AS person_id,
  (SELECT RelatedID FROM RelatedContent WHERE ContentID = a.ID AND ContentType = 212 ORDER BY Sequence, ID LIMIT 1) AS region_id,
  IFNULL(sp.Title, '') AS sponsor_title, IFNULL(sp.ID, 0) AS sponsor_id,
  IFNULL((SELECT RelatedID FROM RelatedContent WHERE ContentID = a.ID AND ContentType = 202 AND SubContentType = 8
    ORDER BY Sequence, ID LIMIT 1), 0) AS video_id,
  IFNULL((SELECT ContentID FROM RelatedContent WHERE RelatedID = a.intData8 AND ContentType = 138 AND SubContentType = 3 ORDER BY ID LIMIT 1),
    (SELECT RelatedID FROM RelatedContent WHERE RelatedID = a.intData8 AND ContentType = 138 LIMIT 1)) AS genre_id
FROM stories a
LEFT JOIN stories p ON p.ID = (SELECT RelatedID FROM RelatedContent WHERE ContentID = a.ID AND ContentType = 200 AND SubContentType = 2
  ORDER BY Sequence, ID LIMIT 1)
LEFT JOIN stories sp ON sp.ID = (SELECT RelatedID FROM RelatedContent WHERE ContentID = a.ID AND ContentType = 310 AND SubContentType = 11
  ORDER BY Sequence, ID LIMIT 1)
WHERE a.Category = 302 AND a.Archived = 1 AND IFNULL(a.StartPublishDate, '') <= GETDATE() AND IFNULL(a.EndPublishDate, '9999') >= GETDATE();
-- vw_ArticleListing_and_Genre: one article a row (the pages read it by id through the ArticleListing mapper, so it carries
-- TotalRowCount, 1).
CREATE VIEW IF NOT EXISTS vw_ArticleListing_and_Genre AS SELECT v.*, 1 AS TotalRowCount FROM vw_ArticleListing v;

-- Compass users (written by compass_user_manager through insert_compass_user; stubs/CompassSignIn signs them in by userid and
-- password), the Compass item types (infotypes, pageData = the type's number) and which types a user may edit (permissions).
CREATE TABLE IF NOT EXISTS users (ID integer PRIMARY KEY AUTOINCREMENT, firstname nvarchar(255), lastname nvarchar(255), userid nvarchar(255),
  password nvarchar(255), active int DEFAULT 1, phone nvarchar(255), email nvarchar(255), company nvarchar(255));
CREATE TABLE IF NOT EXISTS infotypes (id integer PRIMARY KEY AUTOINCREMENT, sequence int, pageData int, Type nvarchar(255), grouping nvarchar(255),
  url nvarchar(1000), template nvarchar(1000), data1 nvarchar(max), data2 nvarchar(max), data3 nvarchar(max), data4 nvarchar(max),
  data5 nvarchar(max), int1 int, int2 int, int3 int, int4 int, int5 int);
CREATE TABLE IF NOT EXISTS permissions (id integer PRIMARY KEY AUTOINCREMENT, Userid int, pagedata int, CanDelete int, CanAdd int,
  transdate datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')));

-- Premium (ViewLift) series and their episodes, read by the Web API's PremiumSeries/PremiumEpisode services.
CREATE TABLE IF NOT EXISTS PremiumSeries (Id integer PRIMARY KEY AUTOINCREMENT, Title nvarchar(500), Description nvarchar(max),
  LastUpdate datetime, DateInserted datetime, DateUpdated datetime);
CREATE TABLE IF NOT EXISTS PremiumEpisode (Id integer PRIMARY KEY AUTOINCREMENT, SeriesId int, Title nvarchar(500),
  Description nvarchar(max), SeasonNumber int, EpisodeNumber int, ViewLiftGuid nvarchar(100), ThumbnailUrl nvarchar(1000), IsFree bit,
  LastUpdate datetime, DateInserted datetime, DateUpdated datetime);
-- vw_active_videos_related_to_shows (VideoController's video count): the published videos (category 202) that some show (306) has
-- related to it; intData2 is the video's website.
CREATE VIEW IF NOT EXISTS vw_active_videos_related_to_shows AS
SELECT v.* FROM stories v WHERE v.Category = 202 AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE()
  AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
  AND EXISTS (SELECT 1 FROM RelatedContent r JOIN stories s ON s.ID = r.ContentID WHERE r.RelatedID = v.ID AND r.ContentType = 202
    AND s.Category = 306);

-- Site settings by group (Elsavel.GroupSettingRepository; BasePage and the master pages read the website's settings_key group).
CREATE TABLE IF NOT EXISTS GroupSettings ([Key] nvarchar(255), [Value] nvarchar(max), [Group] nvarchar(255), [Description] nvarchar(max),
  DateCreated datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')), DateModified datetime, LastModifiedBy int);

-- Redirects of old URLs (read by Article, ContentRedirect and BasePage.CheckForRedirect, written by Compass's redirects page, whose
-- INSERT ... SELECT gives the columns after the identity id in this order).
CREATE TABLE IF NOT EXISTS redirects_new (id integer PRIMARY KEY AUTOINCREMENT, active int, oldurl nvarchar(1000), newtemplate nvarchar(255), newcompassid int, newcompasscategory int,
  orig_id int, friendlyurl nvarchar(1000), newurl nvarchar(1000), websiteid int, redirect_type nvarchar(255), redirect_source nvarchar(255),
  date_created datetime, date_modified datetime);
-- Redirects written by createRedirects (through insert_redirect) for the imported TORRIRIA shows.
CREATE TABLE IF NOT EXISTS redirects_for_torriria (id integer PRIMARY KEY AUTOINCREMENT, active int, oldurl nvarchar(1000), newtemplate nvarchar(255),
  newcompassid int, newcompasscategory int, orig_id int, newurl nvarchar(1000), websiteid int, friendlyurl nvarchar(1000),
  date_created datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')));

-- Compass's history of changes (Helper.Insert_Compass_History copies the stories row with the user, the action and the revision;
-- HistoryReport and HistoryReportCompare read it) and the fields of each Compass type's edit form (info: Type = the type's number + 1,
-- read by HistoryReportCompare for the field titles, written by Compass_Info_Entry_Builder).
CREATE TABLE IF NOT EXISTS compass_transaction_history (ID integer PRIMARY KEY AUTOINCREMENT, userid int, action nvarchar(50), revision float,
  transdate datetime, sentForIndexing int, compassID int, Category int, Filename nvarchar(500), LinkLine nvarchar(500), Headline nvarchar(1000), Byline nvarchar(1000),
  ColumnistPhoto nvarchar(1000), PhotoUrl nvarchar(1000), PhotoCaption nvarchar(1000), PhotoHeight int, PhotoWidth int,
  Largesubhead1 nvarchar(max), LargeSubhead nvarchar(max), PhotoUrl1 nvarchar(1000), SmallSubhead1 nvarchar(max),
  SmallSubhead nvarchar(max), PhotoCaption1 nvarchar(1000), PhotoHeight1 int, PhotoWidth1 int, PhotoUrl2 nvarchar(1000),
  PhotoCaption2 nvarchar(1000), PhotoHeight2 int, PhotoWidth2 int, PhotoUrl3 nvarchar(1000), PhotoCaption3 nvarchar(1000),
  PhotoHeight3 int, PhotoWidth3 int, Title nvarchar(1000), SubTitle nvarchar(1000), Keywords nvarchar(max),
  StringData1 nvarchar(max), Date1 datetime, Date2 datetime, Date3 datetime, Date4 datetime, Date5 datetime,
  Date6 datetime, Date7 datetime, Date8 datetime, StringData2 nvarchar(max), StringData3 nvarchar(max),
  StringData4 nvarchar(max), StringData5 nvarchar(max), StringData6 nvarchar(max), StringData7 nvarchar(max),
  Author nvarchar(500), Owner nvarchar(500), Address1 nvarchar(1000), Address2 nvarchar(1000), City nvarchar(255),
  State nvarchar(255), Zipcode nvarchar(255), Country nvarchar(255), Phone nvarchar(255), URL nvarchar(1000), intData1 int,
  StringData8 nvarchar(max), StringData9 nvarchar(max), RealData1 float, StringData10 nvarchar(max),
  StringData11 nvarchar(max), StringData12 nvarchar(max), StringData13 nvarchar(max), StringData14 nvarchar(max),
  StringData15 nvarchar(max), StringData16 nvarchar(max), StringData17 nvarchar(max), intData2 int, intData3 int,
  intData4 int, intData5 int, intData6 int, intData7 int, intData8 int, RealData2 float, intData9 int,
  StringData18 nvarchar(max), intData10 int, Story nvarchar(max), Sequence int, Association nvarchar(500),
  CreateDate datetime, ModifyDate datetime, ExpireDate datetime, Active int, Archived int, Locked int,
  LockedBy nvarchar(255), LastLockDate datetime, StartPublishDate datetime, EndPublishDate datetime, RealData3 float,
  reaDaat4 float, RealData5 float, RealData6 float, RealData7 float, orig_id int);
CREATE INDEX IF NOT EXISTS compass_transaction_history_item ON compass_transaction_history (compassID);
CREATE TABLE IF NOT EXISTS info (IDKey integer PRIMARY KEY AUTOINCREMENT, Type int, Grouping int, Title nvarchar(1000), Data nvarchar(max),
  Application_Field_Name nvarchar(255), Graphic nvarchar(255), Unique_Name nvarchar(255), EditType nvarchar(255), NumberRows int,
  NumberColumns int, FormType int, ColSpanTitle int, ColSpanData int, EditField int, convertreturns int, ConversionMethod nvarchar(255),
  DatabaseType nvarchar(255));

-- TV schedule rows imported but not committed yet (Admin/ScheduleImportWebService; Compass's ScheduleEpisodeEdit edits them with
-- isTemp=1): the columns of Schedule.
CREATE TABLE IF NOT EXISTS Schedule_temp (sch_ID nvarchar(50), websiteID int, sch_Channel nvarchar(50), sch_Date nvarchar(10),
  sch_DayOfWeek nvarchar(10), sch_StartTime nvarchar(8), sch_ShowTitle nvarchar(500), sch_EpisodeTitle nvarchar(500), sch_Description nvarchar(max),
  sch_IsFirstAiring bit, sch_SeasonNumber nvarchar(10), sch_EpisodeNumber nvarchar(10), sch_BroadcastYear nvarchar(10), sch_Duration nvarchar(10),
  sch_ShowKey int, sch_Timezone nvarchar(10), sch_EndTime nvarchar(8), sch_ImportDate nvarchar(10));

-- The WordPress gallery export that Compass's relate_contenttypes page turns into photos related to the imported galleries.
CREATE TABLE IF NOT EXISTS flsgalleries_import (gid int, slug nvarchar(255), pid int, sortorder nvarchar(10), friendlyurl nvarchar(500),
  img_url nvarchar(1000), thumbnail nvarchar(1000), alttext nvarchar(1000), photo_desc nvarchar(max));
-- The Academy product import that AcadamyHTML lists (its SQL names it [elrenor_magazine_test].[dbo].[DW_Academy_Import_v5$]).
CREATE TABLE IF NOT EXISTS [DW_Academy_Import_v5$] (OrderBy int, BRAND nvarchar(255), STYLE_DESCRIPTION nvarchar(1000), EDLP decimal,
  Links nvarchar(1000), Image nvarchar(1000), Rating float, NumberofRatings int);

-- Admin tools. Image files of the content (File) and which Compass item uses which file for what (CompassFile; FilePurposeId 1 hero,
-- 2 thumbnail), written by Admin/PhotoPack/GetImageInfo.
CREATE TABLE IF NOT EXISTS [File] (Id integer PRIMARY KEY AUTOINCREMENT, Name nvarchar(500), Size bigint, Extension nvarchar(50),
  AspectRatio nvarchar(50), Height int, Width int, StorageProvider nvarchar(255), FilePath nvarchar(1000), DateModified datetime,
  DateCreated datetime, Checksum nvarchar(255), [Exists] bit, FileDateCreated datetime, FileDateLastAccessed datetime);
CREATE TABLE IF NOT EXISTS CompassFile (Id integer PRIMARY KEY AUTOINCREMENT, FileId int, CompassId int, FilePurposeId int, Chosen bit,
  DateCreated datetime);
-- The type code that the schedule import sets on an imported schedule row (Admin/ScheduleImportWebService.setType).
CREATE TABLE IF NOT EXISTS Schedule_temp_type (sch_ID nvarchar(50) PRIMARY KEY, sch_TypeCD int);
-- Channel requests that viewers send from the site (Database.SaveRequestForm, through ChannelRequestController.RequestSave).
CREATE TABLE IF NOT EXISTS ChannelRequests (id integer PRIMARY KEY AUTOINCREMENT, network nvarchar(100), firstName nvarchar(255),
  lastName nvarchar(255), emailAddress nvarchar(255), provider nvarchar(255), submittedFrom nvarchar(100), country nvarchar(100),
  zip nvarchar(20), city nvarchar(255), state nvarchar(100));
-- WordPress exports staged for import (_Generator): galleries and their pictures (ImportWordpressGalleryXML, one batch id a run), the
-- posts of the TORRIRIA magazine (ImportWordpressXML_TORRIRIA reads [elrenor_magazine_test].[dbo].[import-wordpress_torriria]), the
-- photos of the posts (import_wordpress_photo_oc, WordpressParent = the post's WordPress id) and the posts that repeat an imported
-- post's WordPress id (import_article_temp, written by insert_article_temp).
CREATE TABLE IF NOT EXISTS [import-wordpress-gallery] (website_id int, importbatch nvarchar(100), gid int, name nvarchar(500),
  slug nvarchar(500), path nvarchar(1000), title nvarchar(1000), galdesc nvarchar(max), pageid int, previewpic int, author int,
  extras_post_id int);
CREATE TABLE IF NOT EXISTS [import-wordpress-gallery-photo] (website_id int, importbatch nvarchar(100), pid int, post_id int, galleryid int,
  image_slug nvarchar(500), filename nvarchar(1000), description nvarchar(max), alttext nvarchar(1000), imagedate datetime, exclude int,
  sortorder int, meta_data nvarchar(max), extras_post_id int);
CREATE TABLE IF NOT EXISTS [import-wordpress_torriria] (CMSName nvarchar(500), CMSDescription nvarchar(max), MetaDescription nvarchar(max),
  LinkHeadline nvarchar(1000), DisplayNameHeadline nvarchar(1000), PageTitle nvarchar(1000), SubTitle nvarchar(1000),
  [Friendly Url String] nvarchar(1000), Teaser nvarchar(max), assignedarticlecontenttype int, assignedarticlesubcontenttype int,
  Keywords nvarchar(max), WebsiteID int, Website nvarchar(500), Byline nvarchar(1000), Category nvarchar(500), ParentWebsite nvarchar(500),
  ParentWebsiteURL nvarchar(1000), TemplateFilename nvarchar(500), Content nvarchar(max), CreateDate datetime, DisplayPostedDate int,
  PostedDatetoDisplay datetime, locked int, lockedby nvarchar(255), ModifyDate datetime, StartPublishDate datetime,
  CanonicalURL nvarchar(1000), WordpressPostID int);
CREATE TABLE IF NOT EXISTS import_wordpress_photo_oc (photoname nvarchar(500), importBatch nvarchar(100), listthumb nvarchar(1000),
  fullpath nvarchar(1000), caption nvarchar(max), keywords nvarchar(max), websiteID int, WordpressParent int, WordpressID int);
CREATE TABLE IF NOT EXISTS import_article_temp (id integer PRIMARY KEY AUTOINCREMENT, cms_name nvarchar(500), display_name_headline nvarchar(1000),
  friendly_url nvarchar(1000), website int, story nvarchar(max), orig_id int, website_content_source nvarchar(500),
  date_created datetime DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')));
