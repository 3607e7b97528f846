/*
 * Wraps a SQL Server database behind stored procedure and raw SQL calls. Nearly every query method
 * builds a Sproc or Query through the factory methods below, chains named parameters onto it, and
 * ends with GetTable or Execute; cached reads insert Cache(expiration) before GetTable. The
 * instance holds only a connection string and an ICache, both fixed in the constructor and handed
 * to each Sproc it creates. Read methods return DataTables of content found by id, category,
 * website, link line or relation, and the Relate methods write relation rows. The long tail is one
 * Save/Insert/Update trio per content type: Save picks Insert or Update from the object's id,
 * Insert writes the new id back onto the object, and Update returns Execute's result.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace Elsavel.Data
{
	/// <summary>
	/// The database class provides methods to retrieve related content and to
	/// insert or update content objects through stored procedures.
	/// </summary>
	public class Database
	{
		#region fields and constructors
		/// <summary>
		/// Set once in the constructor and passed to every Sproc, Query and connection this
		/// instance creates. It can still be null if the app setting is absent, because nothing
		/// here checks it; a missing setting only shows up when a command actually runs.
		/// </summary>
		private string connectionString;
		/// <summary>
		/// Handed to each Sproc so that chains calling Cache(expiration) read and store results
		/// through it. Query objects are built without it.
		/// </summary>
		private ICache cache;

		/// <summary>
		/// Initializes the database class. If a connectionstring is not
		/// specified the default is the "ConnectionString" app setting in the web.config.
		/// </summary>
		public Database(String connectionString = null, ICache cache = null)
		{
			// Only null triggers the fallback, so a caller-supplied string is kept exactly as
			// given. ConfigurationManager.AppSettings returns null for a missing key, so the field
			// can end up null even after the fallback.
			if (connectionString == null)
				connectionString = ConfigurationManager.AppSettings["ConnectionString"];
			this.connectionString = connectionString;
			// A null cache is replaced with a new AspNetCache, so the cache field is never null
			// once the constructor has run.
			if (cache == null)
				cache = new AspNetCache();
			this.cache = cache;
		}
		#endregion

		/// <summary>
		/// Returns a new SqlConnection that is not yet open; the caller owns it and must open and
		/// dispose it, as Execute does inside a using block. Execute is its only caller in this
		/// class.
		/// </summary>
		private IDbConnection createConnection()
		{
			var connection = new SqlConnection();
			connection.ConnectionString = connectionString;
			return connection;
		}

		/// <summary>
		/// Builds the Sproc through this.Sproc, so this instance's connection string and cache are
		/// passed to it.
		/// </summary>
		public DataTable Get(int id)
		{
			// No caching is applied, so every call reaches the database; GetCached runs the same
			// procedure with the same parameter through the cache.
			return this.Sproc("get_by_id").Parameter("@id", id).GetTable();
		}


		/// <summary>
		/// Same procedure and parameter as Get, with Cache(expiration) placed before GetTable so
		/// the chain uses this instance's ICache. The expiration is a DateTime, a point in time
		/// rather than a span, so a ten-minute lifetime is passed as DateTime.Now.AddMinutes(10).
		/// </summary>
		public DataTable GetCached(int id, System.DateTime expiration)
		{
			return this.Sproc("get_by_id").Parameter("@id", id).Cache(expiration).GetTable();
		}


		public DataTable GetByIDWebsite(int id, int websiteid)
		{
			return this.Sproc("get_by_id_by_website").Parameter("@id", id).Parameter("@websiteid", websiteid).GetTable();
		}

		public DataTable GetByOrigID(int orig_id)
		{
			return this.Sproc("get_by_orig_id").Parameter("@orig_id", orig_id).GetTable();
		}

		public DataTable GetbyCategory(int category, int website_id)
		{
			return this.Sproc("get_by_websiteid_cateogry").Parameter("@website_id", website_id).Parameter("@category", category).Parameter("@order_by", null).GetTable();
		}

		public DataTable GetbyCategory(int category)
		{
			return this.Sproc("get_by_category").Parameter("@category", category).Parameter("@order_by", null).GetTable();
		}

		/// <summary>
		/// Sends only the id, with no category or website, and returns the int from Sproc.Execute
		/// unchanged.
		/// </summary>
		public int Delete(int id)
		{
			return this.Sproc("delete_by_id").Parameter("@id", id).Execute();
		}

		public DataTable GetbyLinkline(string linkline)
		{
			return this.Sproc("get_by_linkline").Parameter("@linkline", linkline).GetTable();
		}

		/// <summary>
		/// When order_by is left out it is null, which makes this call send the same parameters as
		/// GetbyCategory(category, website_id); any string given is forwarded as a parameter value.
		/// </summary>
		public DataTable GetByWebsiteIdCategory(int website_id, int category, string order_by = null)
		{
			return this.Sproc("get_by_websiteid_cateogry").Parameter("@website_id", website_id).Parameter("@category", category).Parameter("@order_by", order_by).GetTable();
		}

		public DataTable GetByWebsiteIdCategory(int website_id, int category, string order_by = null, int page = 1, int take = 1)
		{
			return this.Sproc("get_by_websiteid_cateogry").Parameter("@website_id", website_id).Parameter("@category", category).Parameter("@order_by", order_by).Parameter("@page", page).Parameter("@take", take).GetTable();
		} 

		/// <summary>
		/// subcontentType defaults to -1 and is sent as is; the GetRelated methods that make it
		/// optional all use the same -1 default.
		/// </summary>
		public DataTable GetRelated(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}

		/// <summary>
		/// expiration comes before the optional subcontentType, so a cached call with the default
		/// reads GetRelatedCached(5, 12, DateTime.Now.AddMinutes(10)), which sends category 5, id
		/// 12 and subcontent type -1.
		/// </summary>
		public DataTable GetRelatedCached(int category, int id, System.DateTime expiration, int subcontentType = -1)
		{
			return this.Sproc("get_related").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).Cache(expiration).GetTable();
		}

		/// <summary>
		/// Takes websiteID third, after category and id. GetRelatedWithWebsite calls the same
		/// procedure with the same four parameters but takes websiteID first.
		/// </summary>
		public DataTable GetRelatedItemsWithWebsite(int category, int id, int websiteID, int subcontentType = -1)
		{
			return this.Sproc("get_related_with_website").Parameter("@websiteID", websiteID).Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}

		/// <summary>
		/// Cached form of GetRelatedItemsWithWebsite with the same argument order and expiration
		/// placed just before the optional subcontentType.
		/// </summary>
		public DataTable GetRelatedItemsWithWebsiteCache(int category, int id, int websiteID, System.DateTime expiration, int subcontentType = -1)
		{
			return this.Sproc("get_related_with_website").Parameter("@websiteID", websiteID).Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).Cache(expiration).GetTable();
		}

		/// <summary>
		/// Returns a DataTable rather than an int, so callers read the count out of the table
		/// themselves.
		/// </summary>
		public DataTable GetRelatedCount(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_count").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}

		/// <summary>
		/// websiteID comes first here: GetRelatedWithWebsite(3, 7, 100) sends website 3, category 7
		/// and id 100, while the same numbers given to GetRelatedItemsWithWebsite would mean
		/// category 3, id 7 and website 100.
		/// </summary>
		public DataTable GetRelatedWithWebsite(int websiteID, int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_with_website").Parameter("@websiteID", websiteID).Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}

		/// <summary>
		/// Maps a sort key to one of four procedure wrappers after lowercasing it, so "Alpha" and
		/// "ALPHA" both select the headline order. For example, "Publish_Date_Desc" becomes
		/// "publish_date_desc" and goes to GetRelatedOrderStartDesc. Any unrecognised key returns
		/// null instead of throwing, so callers must null-check, and a null orderby throws
		/// NullReferenceException at the first ToLower call.
		/// </summary>
		public DataTable GetRelatedOrdered(int category, int id, string orderby, int subcontentType = -1)
		{
			// Comparisons run in order and the first match returns, so later branches are not
			// evaluated once a key matches.
			if (orderby.ToLower() == "alpha")
				return this.GetRelatedOrderHeadline(category, id, subcontentType);
			else if (orderby.ToLower() == "related_sequence")
				return this.GetRelatedOrderSequence(category, id, subcontentType);
			else if (orderby.ToLower() == "publish_date_asc")
				return this.GetRelatedOrderStart(category, id, subcontentType);
			else if (orderby.ToLower() == "publish_date_desc")
				return this.GetRelatedOrderStartDesc(category, id, subcontentType);
			else
				return null;
		}

		/// <summary>
		/// Reached from GetRelatedOrdered with the key related_sequence, or called directly.
		/// </summary>
		public DataTable GetRelatedOrderSequence(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_order_sequence").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}


		/// <summary>
		/// Reached from GetRelatedOrdered with the key alpha.
		/// </summary>
		public DataTable GetRelatedOrderHeadline(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_order_headline").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}


		/// <summary>
		/// Reached from GetRelatedOrdered with the key publish_date_asc.
		/// </summary>
		public DataTable GetRelatedOrderStart(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_order_start_publish").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}

		/// <summary>
		/// Reached from GetRelatedOrdered with the key publish_date_desc.
		/// </summary>
		public DataTable GetRelatedOrderStartDesc(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_order_start_publish_desc").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}


		/// <summary>
		/// No GetRelatedOrdered key leads here, so this procedure runs only when the method is
		/// called directly.
		/// </summary>
		public DataTable GetRelatedOrderDate1(int category, int id, int subcontentType = -1)
		{
			return this.Sproc("get_related_order_date1").Parameter("@category", category).Parameter("@id", id).Parameter("@subcontentType", subcontentType).GetTable();
		}


		public DataTable GetReverseRelated(int parent_category, int child_category, int category_id, int subcontentType = -1)
		{
			return this.Sproc("get_reverse_related").Parameter("@parent_category", parent_category).Parameter("@child_category", child_category).Parameter("@id", category_id).Parameter("@subcontentType", subcontentType).GetTable();
		}

		public DataTable GetReverseRelated_OrderBy(int parent_category, int child_category, int category_id, string orderby, int subcontentType = -1)
		{
			return this.Sproc("get_reverse_related_with_ORDERBY").Parameter("@parent_category", parent_category).Parameter("@child_category", child_category).Parameter("@id", category_id).Parameter("@subcontentType", subcontentType).Parameter("@orderby", orderby).GetTable();
		}

		/// <summary>
		/// take comes before page here, both defaulting to 1, so GetReverseRelated_take(2, 9, 40,
		/// -1, 20, 3) requests take 20 and page 3. This is the reverse of GetByWebsiteIdCategory's
		/// page, take order.
		/// </summary>
		public DataTable GetReverseRelated_take(int parent_category, int child_category, int category_id, int subcontentType = -1, int take = 1, int page = 1)
		{
			return this.Sproc("get_reverse_related_with_take_page").Parameter("@parent_category", parent_category).Parameter("@child_category", child_category).Parameter("@id", category_id).Parameter("@subcontentType", subcontentType).Parameter("@take", take).Parameter("@page", page).GetTable();
		}

		public DataTable GetRelatedTableActive(int category, int contentid, int subcontentType)
		{
			return this.Sproc("get_related_table_active").Parameter("@ContentID", contentid).Parameter("@category", category).Parameter("@subcontentType", subcontentType).GetTable();
		}

		/// <summary>
		/// Stores the channel request in ChannelRequests and returns the new row's id.
		/// </summary>
		public int SaveRequestForm(string network, string firstName, string lastName, string emailAddress, string provider, string submittedFrom, string country, string zip, string city, string state)
		{
			// The INSERT and SELECT SCOPE_IDENTITY() run as one batch, so the id read back is the
			// one created by this insert in this scope, not one made by a trigger or another
			// session. The single result cell is read from Rows[0][0] and converted with ToInt. If
			// no row comes back, Rows[0] throws IndexOutOfRangeException. All ten form values are
			// sent as parameters.
			return this.Query(@"INSERT INTO ChannelRequests (network, firstName, lastName, emailAddress, provider, submittedFrom, country, zip, city, state)
				VALUES (@network, @firstName, @lastName, @emailAddress, @provider, @submittedFrom, @country, @zip, @city, @state); SELECT SCOPE_IDENTITY()")
				.Parameter("@network", network).Parameter("@firstName", firstName).Parameter("@lastName", lastName).Parameter("@emailAddress", emailAddress)
				.Parameter("@provider", provider).Parameter("@submittedFrom", submittedFrom).Parameter("@country", country).Parameter("@zip", zip)
				.Parameter("@city", city).Parameter("@state", state)
				.GetTable().Rows[0][0].ToInt();
		}

		/// <summary>
		/// Factory used by most methods in this class. Each call returns a new Sproc built with
		/// this instance's connection string and cache, so every chain starts from a fresh object.
		/// </summary>
		public Sproc Sproc(string name)
		{
			return new Sproc(name, connectionString, cache);
		}

		/// <summary>
		/// Builds a Query for raw SQL text with only the connection string; unlike Sproc, it is not
		/// given the cache. SaveRequestForm is its only caller here.
		/// </summary>
		public Query Query(string sql)
		{
			return new Query(sql, connectionString);
		}

		/// <summary>
		/// Opens a new connection, runs the text once as a non-query, and returns ExecuteNonQuery's
		/// result. The -1 start value is overwritten whenever the command completes; if Open or the
		/// command throws, the exception propagates and no value is returned.
		/// </summary>
		public int Execute(string sql)
		{
			var result = -1;
			// The using block disposes the connection on both the success path and the exception
			// path, which closes it.
			using (IDbConnection connection = this.createConnection())
			{
				connection.Open();
				// CreateCommand ties the command to this open connection. CommandType is left as
				// Text and no parameters are added, so sql runs exactly as given.
				IDbCommand command = connection.CreateCommand();
				command.CommandText = sql;
				// ExecuteNonQuery reports the rows affected by INSERT, UPDATE and DELETE, and -1
				// for other statements or when NOCOUNT is on.
				result = command.ExecuteNonQuery();
			}
			return result;
		}

		#region Relate methods

		/// <summary>
		/// Reads the item's category from a static Category property on its runtime type and its id
		/// from item.ID through dynamic binding. If the type has no public static Category,
		/// GetProperty returns null and the GetValue call throws; if ID is missing, the runtime
		/// binder throws. The target is given only by id, and the relate procedure receives no
		/// content category. Passing an int as the second argument selects this overload rather
		/// than the dynamic-target one.
		/// </summary>
		public void Relate(dynamic item, int to_id, int subcontentType)
		{
			// GetValue(null, null) is a static read: there is no target instance and there are no
			// index arguments.
			var category = item.GetType().GetProperty("Category").GetValue(null, null);
			this.Sproc("relate")
				.Parameter("@RelatedId", item.ID)
				.Parameter("@RelatedCategory", category)
				.Parameter("@ContentId", to_id)
				.Parameter("@SubcontentType", subcontentType)
				.Execute();
		}

		public void Relate(dynamic item, dynamic to, int subcontentType = -1)
		{
			var category = item.GetType().GetProperty("Category").GetValue(null, null);

			// This is the same static-property read as for item, so a target whose type has no
			// static Category throws here, before any database call is made.
			var content_category = to.GetType().GetProperty("Category").GetValue(null, null);

			this.Sproc("relate_optional_subcontent_type")
				.Parameter("@RelatedId", item.ID)
				.Parameter("@RelatedCategory", category)
				.Parameter("@ContentId", to.ID)
				.Parameter("@ContentCategory", content_category)
				.Parameter("@SubcontentType", subcontentType)
				.Execute();
		}

		/// <summary>
		/// Sends the same relate parameters as the dynamic-item overload, but the category and id
		/// are given directly, so no reflection or dynamic binding is involved. Arguments go in the
		/// order category, item, target, subcontent type.
		/// </summary>
		public void Relate(int category_id, int item_id, int to_id, int subcontentType)
		{
			this.Sproc("relate")
				.Parameter("@RelatedId", item_id)
				.Parameter("@RelatedCategory", category_id)
				.Parameter("@ContentId", to_id)
				.Parameter("@SubcontentType", subcontentType).Execute();
		}

		/// <summary>
		/// Sends exactly the same procedure and parameters as Relate(int, int, int, int).
		/// </summary>
		public void RelateTemp(int category_id, int item_id, int to_id, int subcontentType)
		{
			this.Sproc("relate")
				.Parameter("@RelatedId", item_id)
				.Parameter("@RelatedCategory", category_id)
				.Parameter("@ContentId", to_id)
				.Parameter("@SubcontentType", subcontentType).Execute();
		}

		public void Unrelate(int item_id, int from_id, int subcontentType)
		{
			this.Sproc("unrelate")
				.Parameter("@ContentId", from_id)
				.Parameter("@RelatedId", item_id)
				.Parameter("@SubcontentType", subcontentType)
				.Execute();
		}
		#endregion

		public void UpdateRelatedSequence(int item_id, int sequence)
		{
			this.Sproc("sp_resequence_related_story_byid")
				.Parameter("@t1", sequence)
				.Parameter("@t0", item_id)
				.Execute();
		}

		#region Admin
		/// <summary>
		/// Null until Admin is first read; from then on, the same AdminDatabase is returned for the
		/// lifetime of this Database.
		/// </summary>
		private AdminDatabase _admin;
		public AdminDatabase Admin
		{
			get
			{
				// The AdminDatabase is constructed with this Database instance on the first read
				// only.
				if (_admin == null)
					_admin = new AdminDatabase(this);
				return _admin;
			}
		}
		#endregion


		#region AdTagsDisplay
		/// <summary>
		/// Chooses the write from the object's id alone: 0 or below means not yet stored and goes
		/// to Insert, and any positive id goes to Update. The returned int therefore means
		/// different things: the new id after an insert, and Execute's result after an update.
		/// </summary>
		public int Save(AdTagsDisplay AdTagsDisplay)
		{
			// A null argument throws NullReferenceException on this check, before any database
			// call is made.
			if (AdTagsDisplay.id > 0)
				return this.Update(AdTagsDisplay);
			else
				return this.Insert(AdTagsDisplay);
		}

		/// <summary>
		/// Sends the thirteen display ad tag fields, including both adtag and adtagDFP, and reads
		/// the new id from the first column of the first row that insert_AdTagsDisplay returns.
		/// </summary>
		public int Insert(AdTagsDisplay AdTagsDisplay)
		{
			// The id is written back onto the caller's object, so saving the same object again
			// goes through Update. If the procedure returns no rows, Rows[0] throws
			// IndexOutOfRangeException and the id keeps its old value, because the assignment
			// never runs.
			AdTagsDisplay.id = this.Sproc("insert_AdTagsDisplay")
				.Parameter("@website", AdTagsDisplay.website)
				.Parameter("@cms_name", AdTagsDisplay.cms_name)
				.Parameter("@cms_description", AdTagsDisplay.cms_description)
				.Parameter("@keywords", AdTagsDisplay.keywords)
				.Parameter("@display_name_headline", AdTagsDisplay.display_name_headline)
				.Parameter("@ad_type", AdTagsDisplay.ad_type)
				.Parameter("@page_title", AdTagsDisplay.page_title)
				.Parameter("@url", AdTagsDisplay.url)
				.Parameter("@adtag", AdTagsDisplay.adtag)
				.Parameter("@adtagDFP", AdTagsDisplay.adtagDFP)
				.Parameter("@is_active", AdTagsDisplay.is_active)
				.Parameter("@startpublishdate", AdTagsDisplay.startpublishdate)
				.Parameter("@endpublishdate", AdTagsDisplay.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the value just stored on the object, so the return value and
			// AdTagsDisplay.id agree after the call.
			return AdTagsDisplay.id;
		}

		public int Update(AdTagsDisplay AdTagsDisplay)
		{
			return this.Sproc("update_AdTagsDisplay")
				.Parameter("@id", AdTagsDisplay.id)
				.Parameter("@website", AdTagsDisplay.website)
				.Parameter("@cms_name", AdTagsDisplay.cms_name)
				.Parameter("@cms_description", AdTagsDisplay.cms_description)
				.Parameter("@keywords", AdTagsDisplay.keywords)
				.Parameter("@display_name_headline", AdTagsDisplay.display_name_headline)
				.Parameter("@ad_type", AdTagsDisplay.ad_type)
				.Parameter("@page_title", AdTagsDisplay.page_title)
				.Parameter("@url", AdTagsDisplay.url)
				.Parameter("@adtag", AdTagsDisplay.adtag)
				.Parameter("@adtagDFP", AdTagsDisplay.adtagDFP)
				.Parameter("@is_active", AdTagsDisplay.is_active)
				.Parameter("@startpublishdate", AdTagsDisplay.startpublishdate)
				.Parameter("@endpublishdate", AdTagsDisplay.endpublishdate)
				.Execute();
		}

		#endregion // AdTagsDisplay

		#region AdTagsVideo
		/// <summary>
		/// Routes on the id like the other Save methods: a new AdTagsVideo with id 0 is inserted,
		/// while one loaded with id 17 is updated in place.
		/// </summary>
		public int Save(AdTagsVideo AdTagsVideo)
		{
			if (AdTagsVideo.id > 0)
				return this.Update(AdTagsVideo);
			else
				return this.Insert(AdTagsVideo);
		}

		/// <summary>
		/// Sends ten fields; unlike AdTagsDisplay, it has no ad_type, page_title or adtagDFP.
		/// </summary>
		public int Insert(AdTagsVideo AdTagsVideo)
		{
			// The first cell of the first result row becomes the object's id through ToInt. An
			// empty result makes Rows[0] throw before the id changes.
			AdTagsVideo.id = this.Sproc("insert_AdTagsVideo")
				.Parameter("@website", AdTagsVideo.website)
				.Parameter("@cms_name", AdTagsVideo.cms_name)
				.Parameter("@cms_description", AdTagsVideo.cms_description)
				.Parameter("@keywords", AdTagsVideo.keywords)
				.Parameter("@display_name_headline", AdTagsVideo.display_name_headline)
				.Parameter("@url", AdTagsVideo.url)
				.Parameter("@adtag", AdTagsVideo.adtag)
				.Parameter("@is_active", AdTagsVideo.is_active)
				.Parameter("@startpublishdate", AdTagsVideo.startpublishdate)
				.Parameter("@endpublishdate", AdTagsVideo.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Once this returns, calling Save again with the same object routes to Update.
			return AdTagsVideo.id;
		}

		public int Update(AdTagsVideo AdTagsVideo)
		{
			return this.Sproc("update_AdTagsVideo")
				.Parameter("@id", AdTagsVideo.id)
				.Parameter("@website", AdTagsVideo.website)
				.Parameter("@cms_name", AdTagsVideo.cms_name)
				.Parameter("@cms_description", AdTagsVideo.cms_description)
				.Parameter("@keywords", AdTagsVideo.keywords)
				.Parameter("@display_name_headline", AdTagsVideo.display_name_headline)
				.Parameter("@url", AdTagsVideo.url)
				.Parameter("@adtag", AdTagsVideo.adtag)
				.Parameter("@is_active", AdTagsVideo.is_active)
				.Parameter("@startpublishdate", AdTagsVideo.startpublishdate)
				.Parameter("@endpublishdate", AdTagsVideo.endpublishdate)
				.Execute();
		}

		#endregion // AdTagsVideo

		#region ArticleContentType
		/// <summary>
		/// Routes on id &gt; 0, so a negative id such as -1 is treated like 0 and sent to Insert
		/// rather than rejected.
		/// </summary>
		public int Save(ArticleContentType articlecontenttype)
		{
			if (articlecontenttype.id > 0)
				return this.Update(articlecontenttype);
			else
				return this.Insert(articlecontenttype);
		}

		/// <summary>
		/// Sends nine fields: website, the three cms and keyword fields, display_name_headline,
		/// page_title, is_active and the two publish dates. ArticleSubContentType,
		/// ArticleSubContentTypeTopic, Parent_Region, Region and VideoCategory send the same nine.
		/// </summary>
		public int Insert(ArticleContentType articlecontenttype)
		{
			// The procedure name is passed exactly as written; this one and its two article
			// siblings are all lower case.
			articlecontenttype.id = this.Sproc("insert_articlecontenttype")
				.Parameter("@website", articlecontenttype.website)
				.Parameter("@cms_name", articlecontenttype.cms_name)
				.Parameter("@cms_description", articlecontenttype.cms_description)
				.Parameter("@keywords", articlecontenttype.keywords)
				.Parameter("@display_name_headline", articlecontenttype.display_name_headline)
				.Parameter("@page_title", articlecontenttype.page_title)
				.Parameter("@is_active", articlecontenttype.is_active)
				.Parameter("@startpublishdate", articlecontenttype.startpublishdate)
				.Parameter("@endpublishdate", articlecontenttype.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// The method returns the field rather than a local, so the reported value is what the
			// object now holds.
			return articlecontenttype.id;
		}

		public int Update(ArticleContentType articlecontenttype)
		{
			return this.Sproc("update_articlecontenttype")
				.Parameter("@id", articlecontenttype.id)
				.Parameter("@website", articlecontenttype.website)
				.Parameter("@cms_name", articlecontenttype.cms_name)
				.Parameter("@cms_description", articlecontenttype.cms_description)
				.Parameter("@keywords", articlecontenttype.keywords)
				.Parameter("@display_name_headline", articlecontenttype.display_name_headline)
				.Parameter("@page_title", articlecontenttype.page_title)
				.Parameter("@is_active", articlecontenttype.is_active)
				.Parameter("@startpublishdate", articlecontenttype.startpublishdate)
				.Parameter("@endpublishdate", articlecontenttype.endpublishdate)
				.Execute();
		}

		#endregion // ArticleContentType

		#region ArticleMediaType
		/// <summary>
		/// On a fresh ArticleMediaType, a first Save inserts and a second Save on the same object
		/// updates, because Insert sets the id in between.
		/// </summary>
		public int Save(ArticleMediaType articlemediatype)
		{
			if (articlemediatype.id > 0)
				return this.Update(articlemediatype);
			else
				return this.Insert(articlemediatype);
		}

		public int Insert(ArticleMediaType articlemediatype)
		{
			// ToInt turns the first returned cell into the new id. The object is changed in place,
			// so every reference to it sees the new id.
			articlemediatype.id = this.Sproc("insert_articlemediatype")
				.Parameter("@website", articlemediatype.website)
				.Parameter("@cms_name", articlemediatype.cms_name)
				.Parameter("@cms_description", articlemediatype.cms_description)
				.Parameter("@keywords", articlemediatype.keywords)
				.Parameter("@display_name_headline", articlemediatype.display_name_headline)
				.Parameter("@page_title", articlemediatype.page_title)
				.Parameter("@icon", articlemediatype.icon)
				.Parameter("@is_active", articlemediatype.is_active)
				.Parameter("@startpublishdate", articlemediatype.startpublishdate)
				.Parameter("@endpublishdate", articlemediatype.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Save and direct callers both receive the id that is now on the object.
			return articlemediatype.id;
		}

		public int Update(ArticleMediaType articlemediatype)
		{
			return this.Sproc("update_articlemediatype")
				.Parameter("@id", articlemediatype.id)
				.Parameter("@website", articlemediatype.website)
				.Parameter("@cms_name", articlemediatype.cms_name)
				.Parameter("@cms_description", articlemediatype.cms_description)
				.Parameter("@keywords", articlemediatype.keywords)
				.Parameter("@display_name_headline", articlemediatype.display_name_headline)
				.Parameter("@page_title", articlemediatype.page_title)
				.Parameter("@icon", articlemediatype.icon)
				.Parameter("@is_active", articlemediatype.is_active)
				.Parameter("@startpublishdate", articlemediatype.startpublishdate)
				.Parameter("@endpublishdate", articlemediatype.endpublishdate)
				.Execute();
		}

		#endregion // ArticleMediaType

		#region Articles
		/// <summary>
		/// Articles is both the parameter name and the type name; inside this region, member access
		/// always refers to the argument object.
		/// </summary>
		public int Save(Articles Articles)
		{
			// An article carrying an id from another system in orig_id but with id 0 still goes to
			// Insert, because only id is tested here.
			if (Articles.id > 0)
				return this.Update(Articles);
			else
				return this.Insert(Articles);
		}

		/// <summary>
		/// Sends the full article record, including the four classification values
		/// article_media_type, article_content_type, article_sub_content_type and
		/// article_sub_content_type_topic. These are written as plain values, and nothing in this
		/// class checks them against saved type rows.
		/// </summary>
		public int Insert(Articles Articles)
		{
			// orig_id is written here, and it is the value GetByOrigID searches on; the id
			// returned by insert_Articles replaces Articles.id.
			Articles.id = this.Sproc("insert_Articles")
				.Parameter("@website", Articles.website)
				.Parameter("@cms_name", Articles.cms_name)
				.Parameter("@cms_description", Articles.cms_description)
				.Parameter("@keywords", Articles.keywords)
				.Parameter("@display_name_headline", Articles.display_name_headline)
				.Parameter("@parent_website", Articles.parent_website)
				.Parameter("@parent_website_url", Articles.parent_website_url)
				.Parameter("@template_filename", Articles.template_filename)
				.Parameter("@sub_title", Articles.sub_title)
				.Parameter("@meta_title", Articles.meta_title)
				.Parameter("@meta_description", Articles.meta_description)
				.Parameter("@friendly_url", Articles.friendly_url)
				.Parameter("@link_headline", Articles.link_headline)
				.Parameter("@teaser", Articles.teaser)
				.Parameter("@posted_date_", Articles.posted_date_)
				.Parameter("@display_posted_date", Articles.display_posted_date)
				.Parameter("@byline", Articles.byline)
				.Parameter("@website_content_source", Articles.website_content_source)
				.Parameter("@article_media_type", Articles.article_media_type)
				.Parameter("@article_content_type", Articles.article_content_type)
				.Parameter("@article_sub_content_type", Articles.article_sub_content_type)
				.Parameter("@article_sub_content_type_topic", Articles.article_sub_content_type_topic)
				.Parameter("@story", Articles.story)
				.Parameter("@qr_code_image_url", Articles.qr_code_image_url)
				.Parameter("@camp_value", Articles.camp_value)
				.Parameter("@hide_sponsor_text", Articles.hide_sponsor_text)
				.Parameter("@no_popup_player", Articles.no_popup_player)
				.Parameter("@is_hero", Articles.is_hero)
				.Parameter("@is_premium", Articles.is_premium)
				.Parameter("@exclude_from_rss_feed", Articles.exclude_from_rss_feed)
				.Parameter("@is_active", Articles.is_active)
				.Parameter("@orig_id", Articles.orig_id)
				.Parameter("@startpublishdate", Articles.startpublishdate)
				.Parameter("@endpublishdate", Articles.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// After this return, Articles.id holds the new key, and a repeated Save updates that
			// row.
			return Articles.id;
		}

		public int Update(Articles Articles)
		{
			return this.Sproc("update_Articles")
				.Parameter("@id", Articles.id)
				.Parameter("@website", Articles.website)
				.Parameter("@cms_name", Articles.cms_name)
				.Parameter("@cms_description", Articles.cms_description)
				.Parameter("@keywords", Articles.keywords)
				.Parameter("@display_name_headline", Articles.display_name_headline)
				.Parameter("@parent_website", Articles.parent_website)
				.Parameter("@parent_website_url", Articles.parent_website_url)
				.Parameter("@template_filename", Articles.template_filename)
				.Parameter("@sub_title", Articles.sub_title)
				.Parameter("@meta_title", Articles.meta_title)
				.Parameter("@meta_description", Articles.meta_description)
				.Parameter("@friendly_url", Articles.friendly_url)
				.Parameter("@link_headline", Articles.link_headline)
				.Parameter("@teaser", Articles.teaser)
				.Parameter("@posted_date_", Articles.posted_date_)
				.Parameter("@display_posted_date", Articles.display_posted_date)
				.Parameter("@byline", Articles.byline)
				.Parameter("@website_content_source", Articles.website_content_source)
				.Parameter("@article_media_type", Articles.article_media_type)
				.Parameter("@article_content_type", Articles.article_content_type)
				.Parameter("@article_sub_content_type", Articles.article_sub_content_type)
				.Parameter("@article_sub_content_type_topic", Articles.article_sub_content_type_topic)
				.Parameter("@story", Articles.story)
				.Parameter("@qr_code_image_url", Articles.qr_code_image_url)
				.Parameter("@camp_value", Articles.camp_value)
				.Parameter("@hide_sponsor_text", Articles.hide_sponsor_text)
				.Parameter("@no_popup_player", Articles.no_popup_player)
				.Parameter("@is_hero", Articles.is_hero)
				.Parameter("@is_premium", Articles.is_premium)
				.Parameter("@exclude_from_rss_feed", Articles.exclude_from_rss_feed)
				.Parameter("@is_active", Articles.is_active)
				.Parameter("@orig_id", Articles.orig_id)
				.Parameter("@startpublishdate", Articles.startpublishdate)
				.Parameter("@endpublishdate", Articles.endpublishdate)
				.Execute();
		}

		#endregion // Articles

		#region ArticleSubContentType
		/// <summary>
		/// Routes the same way as ArticleContentType; only the procedure names differ.
		/// </summary>
		public int Save(ArticleSubContentType articlesubcontenttype)
		{
			// Zero and negative ids both fall to the else branch and create a new row.
			if (articlesubcontenttype.id > 0)
				return this.Update(articlesubcontenttype);
			else
				return this.Insert(articlesubcontenttype);
		}

		/// <summary>
		/// Sends the shared nine-field shape used by ArticleContentType.
		/// </summary>
		public int Insert(ArticleSubContentType articlesubcontenttype)
		{
			// The new id overwrites articlesubcontenttype.id before the method returns, so the
			// object and the return value agree.
			articlesubcontenttype.id = this.Sproc("insert_articlesubcontenttype")
				.Parameter("@website", articlesubcontenttype.website)
				.Parameter("@cms_name", articlesubcontenttype.cms_name)
				.Parameter("@cms_description", articlesubcontenttype.cms_description)
				.Parameter("@keywords", articlesubcontenttype.keywords)
				.Parameter("@display_name_headline", articlesubcontenttype.display_name_headline)
				.Parameter("@page_title", articlesubcontenttype.page_title)
				.Parameter("@is_active", articlesubcontenttype.is_active)
				.Parameter("@startpublishdate", articlesubcontenttype.startpublishdate)
				.Parameter("@endpublishdate", articlesubcontenttype.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			return articlesubcontenttype.id;
		}

		public int Update(ArticleSubContentType articlesubcontenttype)
		{
			return this.Sproc("update_articlesubcontenttype")
				.Parameter("@id", articlesubcontenttype.id)
				.Parameter("@website", articlesubcontenttype.website)
				.Parameter("@cms_name", articlesubcontenttype.cms_name)
				.Parameter("@cms_description", articlesubcontenttype.cms_description)
				.Parameter("@keywords", articlesubcontenttype.keywords)
				.Parameter("@display_name_headline", articlesubcontenttype.display_name_headline)
				.Parameter("@page_title", articlesubcontenttype.page_title)
				.Parameter("@is_active", articlesubcontenttype.is_active)
				.Parameter("@startpublishdate", articlesubcontenttype.startpublishdate)
				.Parameter("@endpublishdate", articlesubcontenttype.endpublishdate)
				.Execute();
		}

		#endregion // ArticleSubContentType

		#region ArticleSubContentTypeTopic
		/// <summary>
		/// Same id rule as the other Save methods, with the parameter named after its own type.
		/// </summary>
		public int Save(ArticleSubContentTypeTopic ArticleSubContentTypeTopic)
		{
			if (ArticleSubContentTypeTopic.id > 0)
				return this.Update(ArticleSubContentTypeTopic);
			else
				return this.Insert(ArticleSubContentTypeTopic);
		}

		/// <summary>
		/// Sends the same nine fields as ArticleContentType, using the mixed-case procedure name
		/// insert_ArticleSubContentTypeTopic.
		/// </summary>
		public int Insert(ArticleSubContentTypeTopic ArticleSubContentTypeTopic)
		{
			// The value read from Rows[0][0] becomes the topic's id; a failing procedure call
			// leaves the id untouched, because the exception arrives before the assignment.
			ArticleSubContentTypeTopic.id = this.Sproc("insert_ArticleSubContentTypeTopic")
				.Parameter("@website", ArticleSubContentTypeTopic.website)
				.Parameter("@cms_name", ArticleSubContentTypeTopic.cms_name)
				.Parameter("@cms_description", ArticleSubContentTypeTopic.cms_description)
				.Parameter("@keywords", ArticleSubContentTypeTopic.keywords)
				.Parameter("@display_name_headline", ArticleSubContentTypeTopic.display_name_headline)
				.Parameter("@page_title", ArticleSubContentTypeTopic.page_title)
				.Parameter("@is_active", ArticleSubContentTypeTopic.is_active)
				.Parameter("@startpublishdate", ArticleSubContentTypeTopic.startpublishdate)
				.Parameter("@endpublishdate", ArticleSubContentTypeTopic.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returning the stored id lets a caller write var newId = db.Insert(topic) and then
			// use newId for Relate.
			return ArticleSubContentTypeTopic.id;
		}

		public int Update(ArticleSubContentTypeTopic ArticleSubContentTypeTopic)
		{
			return this.Sproc("update_ArticleSubContentTypeTopic")
				.Parameter("@id", ArticleSubContentTypeTopic.id)
				.Parameter("@website", ArticleSubContentTypeTopic.website)
				.Parameter("@cms_name", ArticleSubContentTypeTopic.cms_name)
				.Parameter("@cms_description", ArticleSubContentTypeTopic.cms_description)
				.Parameter("@keywords", ArticleSubContentTypeTopic.keywords)
				.Parameter("@display_name_headline", ArticleSubContentTypeTopic.display_name_headline)
				.Parameter("@page_title", ArticleSubContentTypeTopic.page_title)
				.Parameter("@is_active", ArticleSubContentTypeTopic.is_active)
				.Parameter("@startpublishdate", ArticleSubContentTypeTopic.startpublishdate)
				.Parameter("@endpublishdate", ArticleSubContentTypeTopic.endpublishdate)
				.Execute();
		}

		#endregion // ArticleSubContentTypeTopic

		#region AutoTextLink
		/// <summary>
		/// A positive id updates; otherwise the link is inserted and given the id the procedure
		/// returns.
		/// </summary>
		public int Save(AutoTextLink AutoTextLink)
		{
			if (AutoTextLink.id > 0)
				return this.Update(AutoTextLink);
			else
				return this.Insert(AutoTextLink);
		}

		/// <summary>
		/// Sends ten fields. There is no display_name_headline here; instead it sends
		/// keyword_or_phrase, url and url_target next to the common cms, keyword, active and
		/// publish fields.
		/// </summary>
		public int Insert(AutoTextLink AutoTextLink)
		{
			// The new id is read from the first column of the first row and written onto the
			// object.
			AutoTextLink.id = this.Sproc("insert_AutoTextLink")
				.Parameter("@website", AutoTextLink.website)
				.Parameter("@cms_name", AutoTextLink.cms_name)
				.Parameter("@cms_description", AutoTextLink.cms_description)
				.Parameter("@keywords", AutoTextLink.keywords)
				.Parameter("@keyword_or_phrase", AutoTextLink.keyword_or_phrase)
				.Parameter("@url", AutoTextLink.url)
				.Parameter("@url_target", AutoTextLink.url_target)
				.Parameter("@is_active", AutoTextLink.is_active)
				.Parameter("@startpublishdate", AutoTextLink.startpublishdate)
				.Parameter("@endpublishdate", AutoTextLink.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// The returned id equals AutoTextLink.id from this point on.
			return AutoTextLink.id;
		}

		public int Update(AutoTextLink AutoTextLink)
		{
			return this.Sproc("update_AutoTextLink")
				.Parameter("@id", AutoTextLink.id)
				.Parameter("@website", AutoTextLink.website)
				.Parameter("@cms_name", AutoTextLink.cms_name)
				.Parameter("@cms_description", AutoTextLink.cms_description)
				.Parameter("@keywords", AutoTextLink.keywords)
				.Parameter("@keyword_or_phrase", AutoTextLink.keyword_or_phrase)
				.Parameter("@url", AutoTextLink.url)
				.Parameter("@url_target", AutoTextLink.url_target)
				.Parameter("@is_active", AutoTextLink.is_active)
				.Parameter("@startpublishdate", AutoTextLink.startpublishdate)
				.Parameter("@endpublishdate", AutoTextLink.endpublishdate)
				.Execute();
		}

		#endregion // AutoTextLink

		#region ContentPage
		/// <summary>
		/// Same routing as the other Save methods: a page loaded from the database with a positive
		/// id is updated, and a new one is inserted.
		/// </summary>
		public int Save(ContentPage ContentPage)
		{
			if (ContentPage.id > 0)
				return this.Update(ContentPage);
			else
				return this.Insert(ContentPage);
		}

		/// <summary>
		/// Sends the page fields, including template_filename, the meta fields, friendly_url,
		/// posted_date_ with display_posted_date, story, css_body_tag, and separate javascripttop
		/// and javascriptbottom values.
		/// </summary>
		public int Insert(ContentPage ContentPage)
		{
			// The id from insert_ContentPage is assigned to the object; an empty result throws at
			// Rows[0] and leaves the page's id as it was.
			ContentPage.id = this.Sproc("insert_ContentPage")
				.Parameter("@website", ContentPage.website)
				.Parameter("@cms_name", ContentPage.cms_name)
				.Parameter("@cms_description", ContentPage.cms_description)
				.Parameter("@keywords", ContentPage.keywords)
				.Parameter("@display_name_headline", ContentPage.display_name_headline)
				.Parameter("@template_filename", ContentPage.template_filename)
				.Parameter("@sub_title", ContentPage.sub_title)
				.Parameter("@meta_title", ContentPage.meta_title)
				.Parameter("@meta_description", ContentPage.meta_description)
				.Parameter("@friendly_url", ContentPage.friendly_url)
				.Parameter("@link_headline", ContentPage.link_headline)
				.Parameter("@teaser", ContentPage.teaser)
				.Parameter("@posted_date_", ContentPage.posted_date_)
				.Parameter("@display_posted_date", ContentPage.display_posted_date)
				.Parameter("@byline", ContentPage.byline)
				.Parameter("@website_content_source", ContentPage.website_content_source)
				.Parameter("@story", ContentPage.story)
				.Parameter("@css_body_tag", ContentPage.css_body_tag)
				.Parameter("@javascripttop", ContentPage.javascripttop)
				.Parameter("@javascriptbottom", ContentPage.javascriptbottom)
				.Parameter("@is_active", ContentPage.is_active)
				.Parameter("@startpublishdate", ContentPage.startpublishdate)
				.Parameter("@endpublishdate", ContentPage.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored on the page.
			return ContentPage.id;
		}

		public int Update(ContentPage ContentPage)
		{
			return this.Sproc("update_ContentPage")
				.Parameter("@id", ContentPage.id)
				.Parameter("@website", ContentPage.website)
				.Parameter("@cms_name", ContentPage.cms_name)
				.Parameter("@cms_description", ContentPage.cms_description)
				.Parameter("@keywords", ContentPage.keywords)
				.Parameter("@display_name_headline", ContentPage.display_name_headline)
				.Parameter("@template_filename", ContentPage.template_filename)
				.Parameter("@sub_title", ContentPage.sub_title)
				.Parameter("@meta_title", ContentPage.meta_title)
				.Parameter("@meta_description", ContentPage.meta_description)
				.Parameter("@friendly_url", ContentPage.friendly_url)
				.Parameter("@link_headline", ContentPage.link_headline)
				.Parameter("@teaser", ContentPage.teaser)
				.Parameter("@posted_date_", ContentPage.posted_date_)
				.Parameter("@display_posted_date", ContentPage.display_posted_date)
				.Parameter("@byline", ContentPage.byline)
				.Parameter("@website_content_source", ContentPage.website_content_source)
				.Parameter("@story", ContentPage.story)
				.Parameter("@css_body_tag", ContentPage.css_body_tag)
				.Parameter("@javascripttop", ContentPage.javascripttop)
				.Parameter("@javascriptbottom", ContentPage.javascriptbottom)
				.Parameter("@is_active", ContentPage.is_active)
				.Parameter("@startpublishdate", ContentPage.startpublishdate)
				.Parameter("@endpublishdate", ContentPage.endpublishdate)
				.Execute();
		}

		#endregion // ContentPage

		#region Country
		/// <summary>
		/// Same id test; a Country with id 0 gets a new row and its new id.
		/// </summary>
		public int Save(Country Country)
		{
			if (Country.id > 0)
				return this.Update(Country);
			else
				return this.Insert(Country);
		}

		public int Insert(Country Country)
		{
			// The returned first cell becomes Country.id.
			Country.id = this.Sproc("insert_Country")
				.Parameter("@keywords", Country.keywords)
				.Parameter("@cms_name", Country.cms_name)
				.Parameter("@cms_description", Country.cms_description)
				.Parameter("@country", Country.country)
				.Parameter("@NiceName", Country.NiceName)
				.Parameter("@isoCode", Country.isoCode)
				.Parameter("@CountryCode", Country.CountryCode)
				.Parameter("@startpublishdate", Country.startpublishdate)
				.Parameter("@endpublishdate", Country.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id just written onto the Country object.
			return Country.id;
		}

		public int Update(Country Country)
		{
			return this.Sproc("update_Country")
				.Parameter("@id", Country.id)
				.Parameter("@keywords", Country.keywords)
				.Parameter("@cms_name", Country.cms_name)
				.Parameter("@cms_description", Country.cms_description)
				.Parameter("@country", Country.country)
				.Parameter("@NiceName", Country.NiceName)
				.Parameter("@isoCode", Country.isoCode)
				.Parameter("@CountryCode", Country.CountryCode)
				.Parameter("@startpublishdate", Country.startpublishdate)
				.Parameter("@endpublishdate", Country.endpublishdate)
				.Execute();
		}

		#endregion // Country

		#region Email
		/// <summary>
		/// Routes on the id; Insert assigns the new id to the Email object, so a second Save on it
		/// updates instead.
		/// </summary>
		public int Save(Email Email)
		{
			if (Email.id > 0)
				return this.Update(Email);
			else
				return this.Insert(Email);
		}

		/// <summary>
		/// Sends the template fields: key_, the to, from, cc and bcc fields, subject, placeholders,
		/// html_body and text_body, along with the common page and publish fields. All are plain
		/// parameter values.
		/// </summary>
		public int Insert(Email Email)
		{
			// The id from insert_Email replaces Email.id; a procedure error propagates and the
			// object keeps its old id.
			Email.id = this.Sproc("insert_Email")
				.Parameter("@website", Email.website)
				.Parameter("@cms_name", Email.cms_name)
				.Parameter("@cms_description", Email.cms_description)
				.Parameter("@keywords", Email.keywords)
				.Parameter("@display_name_headline", Email.display_name_headline)
				.Parameter("@page_title", Email.page_title)
				.Parameter("@sub_title", Email.sub_title)
				.Parameter("@meta_description", Email.meta_description)
				.Parameter("@url", Email.url)
				.Parameter("@key_", Email.key_)
				.Parameter("@to", Email.to)
				.Parameter("@from", Email.from)
				.Parameter("@cc", Email.cc)
				.Parameter("@bcc", Email.bcc)
				.Parameter("@subject", Email.subject)
				.Parameter("@placeholders", Email.placeholders)
				.Parameter("@html_body", Email.html_body)
				.Parameter("@text_body", Email.text_body)
				.Parameter("@is_active", Email.is_active)
				.Parameter("@startpublishdate", Email.startpublishdate)
				.Parameter("@endpublishdate", Email.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored on Email.
			return Email.id;
		}

		public int Update(Email Email)
		{
			return this.Sproc("update_Email")
				.Parameter("@id", Email.id)
				.Parameter("@website", Email.website)
				.Parameter("@cms_name", Email.cms_name)
				.Parameter("@cms_description", Email.cms_description)
				.Parameter("@keywords", Email.keywords)
				.Parameter("@display_name_headline", Email.display_name_headline)
				.Parameter("@page_title", Email.page_title)
				.Parameter("@sub_title", Email.sub_title)
				.Parameter("@meta_description", Email.meta_description)
				.Parameter("@url", Email.url)
				.Parameter("@key_", Email.key_)
				.Parameter("@to", Email.to)
				.Parameter("@from", Email.from)
				.Parameter("@cc", Email.cc)
				.Parameter("@bcc", Email.bcc)
				.Parameter("@subject", Email.subject)
				.Parameter("@placeholders", Email.placeholders)
				.Parameter("@html_body", Email.html_body)
				.Parameter("@text_body", Email.text_body)
				.Parameter("@is_active", Email.is_active)
				.Parameter("@startpublishdate", Email.startpublishdate)
				.Parameter("@endpublishdate", Email.endpublishdate)
				.Execute();
		}

		#endregion // Email

		#region Episode
		/// <summary>
		/// Positive id means update; 0 or below means insert.
		/// </summary>
		public int Save(Episode Episode)
		{
			if (Episode.id > 0)
				return this.Update(Episode);
			else
				return this.Insert(Episode);
		}

		/// <summary>
		/// Sends the common page fields, website_content_source, the airdatestarttime and
		/// airdateendtime pair, channel_name and channel_URL.
		/// </summary>
		public int Insert(Episode Episode)
		{
			// The first cell returned becomes Episode.id through ToInt.
			Episode.id = this.Sproc("insert_Episode")
				.Parameter("@website", Episode.website)
				.Parameter("@cms_name", Episode.cms_name)
				.Parameter("@cms_description", Episode.cms_description)
				.Parameter("@keywords", Episode.keywords)
				.Parameter("@display_name_headline", Episode.display_name_headline)
				.Parameter("@template_filename", Episode.template_filename)
				.Parameter("@sub_title", Episode.sub_title)
				.Parameter("@meta_title", Episode.meta_title)
				.Parameter("@meta_description", Episode.meta_description)
				.Parameter("@friendly_url", Episode.friendly_url)
				.Parameter("@link_headline", Episode.link_headline)
				.Parameter("@teaser", Episode.teaser)
				.Parameter("@website_content_source", Episode.website_content_source)
				.Parameter("@airdatestarttime", Episode.airdatestarttime)
				.Parameter("@airdateendtime", Episode.airdateendtime)
				.Parameter("@channel_name", Episode.channel_name)
				.Parameter("@channel_URL", Episode.channel_URL)
				.Parameter("@is_active", Episode.is_active)
				.Parameter("@startpublishdate", Episode.startpublishdate)
				.Parameter("@endpublishdate", Episode.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored on the Episode.
			return Episode.id;
		}

		public int Update(Episode Episode)
		{
			return this.Sproc("update_Episode")
				.Parameter("@id", Episode.id)
				.Parameter("@website", Episode.website)
				.Parameter("@cms_name", Episode.cms_name)
				.Parameter("@cms_description", Episode.cms_description)
				.Parameter("@keywords", Episode.keywords)
				.Parameter("@display_name_headline", Episode.display_name_headline)
				.Parameter("@template_filename", Episode.template_filename)
				.Parameter("@sub_title", Episode.sub_title)
				.Parameter("@meta_title", Episode.meta_title)
				.Parameter("@meta_description", Episode.meta_description)
				.Parameter("@friendly_url", Episode.friendly_url)
				.Parameter("@link_headline", Episode.link_headline)
				.Parameter("@teaser", Episode.teaser)
				.Parameter("@website_content_source", Episode.website_content_source)
				.Parameter("@airdatestarttime", Episode.airdatestarttime)
				.Parameter("@airdateendtime", Episode.airdateendtime)
				.Parameter("@channel_name", Episode.channel_name)
				.Parameter("@channel_URL", Episode.channel_URL)
				.Parameter("@is_active", Episode.is_active)
				.Parameter("@startpublishdate", Episode.startpublishdate)
				.Parameter("@endpublishdate", Episode.endpublishdate)
				.Execute();
		}

		#endregion // Episode

		#region Event
		/// <summary>
		/// Event keys on the upper-case ID property, not id, so this check reads Event.ID.
		/// </summary>
		public int Save(Event Event)
		{
			// An Event with ID 0 goes to Insert; one with ID 250 goes to Update with @ID 250.
			if (Event.ID > 0)
				return this.Update(Event);
			else
				return this.Insert(Event);
		}

		/// <summary>
		/// Sends 26 fields: the common page block, listing_type and listing_order, the event start
		/// and end dates, script, two thumbnail URLs, photo_caption, event_logo, schedule_title,
		/// story, is_active and publish dates.
		/// </summary>
		public int Insert(Event Event)
		{
			// The new key is written to Event.ID, matching the property tested in Save.
			Event.ID = this.Sproc("insert_Event")
				.Parameter("@website", Event.website)
				.Parameter("@cms_name", Event.cms_name)
				.Parameter("@cms_description", Event.cms_description)
				.Parameter("@keywords", Event.keywords)
				.Parameter("@display_name_headline", Event.display_name_headline)
				.Parameter("@template_filename", Event.template_filename)
				.Parameter("@sub_title", Event.sub_title)
				.Parameter("@meta_title", Event.meta_title)
				.Parameter("@meta_description", Event.meta_description)
				.Parameter("@friendly_url", Event.friendly_url)
				.Parameter("@link_headline", Event.link_headline)
				.Parameter("@teaser", Event.teaser)
				.Parameter("@listing_type", Event.listing_type)
				.Parameter("@listing_order", Event.listing_order)
				.Parameter("@event_start_date", Event.event_start_date)
				.Parameter("@event_end_date", Event.event_end_date)
				.Parameter("@javascript", Event.javascript)
				.Parameter("@large_thumbnail_image_url", Event.large_thumbnail_image_url)
				.Parameter("@small_thumbnail_image_url", Event.small_thumbnail_image_url)
				.Parameter("@photo_caption", Event.photo_caption)
				.Parameter("@event_logo", Event.event_logo)
				.Parameter("@schedule_title", Event.schedule_title)
				.Parameter("@story", Event.story)
				.Parameter("@is_active", Event.is_active)
				.Parameter("@startpublishdate", Event.startpublishdate)
				.Parameter("@endpublishdate", Event.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Event.ID, the value just assigned.
			return Event.ID;
		}

		public int Update(Event Event)
		{
			return this.Sproc("update_Event")
				.Parameter("@ID", Event.ID)
				.Parameter("@website", Event.website)
				.Parameter("@cms_name", Event.cms_name)
				.Parameter("@cms_description", Event.cms_description)
				.Parameter("@keywords", Event.keywords)
				.Parameter("@display_name_headline", Event.display_name_headline)
				.Parameter("@template_filename", Event.template_filename)
				.Parameter("@sub_title", Event.sub_title)
				.Parameter("@meta_title", Event.meta_title)
				.Parameter("@meta_description", Event.meta_description)
				.Parameter("@friendly_url", Event.friendly_url)
				.Parameter("@link_headline", Event.link_headline)
				.Parameter("@teaser", Event.teaser)
				.Parameter("@listing_type", Event.listing_type)
				.Parameter("@listing_order", Event.listing_order)
				.Parameter("@event_start_date", Event.event_start_date)
				.Parameter("@event_end_date", Event.event_end_date)
				.Parameter("@javascript", Event.javascript)
				.Parameter("@large_thumbnail_image_url", Event.large_thumbnail_image_url)
				.Parameter("@small_thumbnail_image_url", Event.small_thumbnail_image_url)
				.Parameter("@photo_caption", Event.photo_caption)
				.Parameter("@event_logo", Event.event_logo)
				.Parameter("@schedule_title", Event.schedule_title)
				.Parameter("@story", Event.story)
				.Parameter("@is_active", Event.is_active)
				.Parameter("@startpublishdate", Event.startpublishdate)
				.Parameter("@endpublishdate", Event.endpublishdate)
				.Execute();
		}

		#endregion // Event

		#region Gallery
		/// <summary>
		/// Same id routing; galleries carry orig_id too, but only id decides between insert and
		/// update.
		/// </summary>
		public int Save(Gallery Gallery)
		{
			if (Gallery.id > 0)
				return this.Update(Gallery);
			else
				return this.Insert(Gallery);
		}

		/// <summary>
		/// Sends the gallery fields, including photo_pack_folder, is_photopack, created_by and
		/// orig_id; orig_id is the value GetByOrigID searches on.
		/// </summary>
		public int Insert(Gallery Gallery)
		{
			// The id returned by insert_Gallery is written onto the object before the method
			// returns.
			Gallery.id = this.Sproc("insert_Gallery")
				.Parameter("@website", Gallery.website)
				.Parameter("@cms_name", Gallery.cms_name)
				.Parameter("@cms_description", Gallery.cms_description)
				.Parameter("@keywords", Gallery.keywords)
				.Parameter("@display_name_headline", Gallery.display_name_headline)
				.Parameter("@sub_title", Gallery.sub_title)
				.Parameter("@meta_page_title", Gallery.meta_page_title)
				.Parameter("@meta_description", Gallery.meta_description)
				.Parameter("@friendly_url", Gallery.friendly_url)
				.Parameter("@photo_pack_folder", Gallery.photo_pack_folder)
				.Parameter("@link_headline", Gallery.link_headline)
				.Parameter("@teaser", Gallery.teaser)
				.Parameter("@story", Gallery.story)
				.Parameter("@is_active", Gallery.is_active)
				.Parameter("@is_photopack", Gallery.is_photopack)
				.Parameter("@created_by", Gallery.created_by)
				.Parameter("@orig_id", Gallery.orig_id)
				.Parameter("@startpublishdate", Gallery.startpublishdate)
				.Parameter("@endpublishdate", Gallery.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now held by Gallery.id.
			return Gallery.id;
		}

		public int Update(Gallery Gallery)
		{
			return this.Sproc("update_Gallery")
				.Parameter("@id", Gallery.id)
				.Parameter("@website", Gallery.website)
				.Parameter("@cms_name", Gallery.cms_name)
				.Parameter("@cms_description", Gallery.cms_description)
				.Parameter("@keywords", Gallery.keywords)
				.Parameter("@display_name_headline", Gallery.display_name_headline)
				.Parameter("@sub_title", Gallery.sub_title)
				.Parameter("@meta_page_title", Gallery.meta_page_title)
				.Parameter("@meta_description", Gallery.meta_description)
				.Parameter("@friendly_url", Gallery.friendly_url)
				.Parameter("@photo_pack_folder", Gallery.photo_pack_folder)
				.Parameter("@link_headline", Gallery.link_headline)
				.Parameter("@teaser", Gallery.teaser)
				.Parameter("@story", Gallery.story)
				.Parameter("@is_active", Gallery.is_active)
				.Parameter("@is_photopack", Gallery.is_photopack)
				.Parameter("@created_by", Gallery.created_by)
				.Parameter("@orig_id", Gallery.orig_id)
				.Parameter("@startpublishdate", Gallery.startpublishdate)
				.Parameter("@endpublishdate", Gallery.endpublishdate)
				.Execute();
		}

		#endregion // Gallery

		#region Genre
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(Genre Genre)
		{
			if (Genre.id > 0)
				return this.Update(Genre);
			else
				return this.Insert(Genre);
		}

		/// <summary>
		/// Sends sixteen fields, including the poster, thumbnail and hero image URLs, link_url and
		/// motv_module_id. SubGenre and SubGenreTopic send the same set without motv_module_id.
		/// </summary>
		public int Insert(Genre Genre)
		{
			// The first cell of the first returned row becomes Genre.id.
			Genre.id = this.Sproc("insert_Genre")
				.Parameter("@website", Genre.website)
				.Parameter("@cms_name", Genre.cms_name)
				.Parameter("@cms_description", Genre.cms_description)
				.Parameter("@keywords", Genre.keywords)
				.Parameter("@display_name_headline", Genre.display_name_headline)
				.Parameter("@page_title", Genre.page_title)
				.Parameter("@url", Genre.url)
				.Parameter("@meta_description", Genre.meta_description)
				.Parameter("@poster_image_url", Genre.poster_image_url)
				.Parameter("@thumbnail_image_url", Genre.thumbnail_image_url)
				.Parameter("@hero_image_url", Genre.hero_image_url)
				.Parameter("@link_url", Genre.link_url)
				.Parameter("@motv_module_id", Genre.motv_module_id)
				.Parameter("@is_active", Genre.is_active)
				.Parameter("@startpublishdate", Genre.startpublishdate)
				.Parameter("@endpublishdate", Genre.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Genre.id after the assignment above.
			return Genre.id;
		}

		public int Update(Genre Genre)
		{
			return this.Sproc("update_Genre")
				.Parameter("@id", Genre.id)
				.Parameter("@website", Genre.website)
				.Parameter("@cms_name", Genre.cms_name)
				.Parameter("@cms_description", Genre.cms_description)
				.Parameter("@keywords", Genre.keywords)
				.Parameter("@display_name_headline", Genre.display_name_headline)
				.Parameter("@page_title", Genre.page_title)
				.Parameter("@url", Genre.url)
				.Parameter("@meta_description", Genre.meta_description)
				.Parameter("@poster_image_url", Genre.poster_image_url)
				.Parameter("@thumbnail_image_url", Genre.thumbnail_image_url)
				.Parameter("@hero_image_url", Genre.hero_image_url)
				.Parameter("@link_url", Genre.link_url)
				.Parameter("@motv_module_id", Genre.motv_module_id)
				.Parameter("@is_active", Genre.is_active)
				.Parameter("@startpublishdate", Genre.startpublishdate)
				.Parameter("@endpublishdate", Genre.endpublishdate)
				.Execute();
		}

		#endregion // Genre

		#region ListingPage
		/// <summary>
		/// Same id rule: a ListingPage with id 0 is inserted and gets its id from the procedure.
		/// </summary>
		public int Save(ListingPage ListingPage)
		{
			if (ListingPage.id > 0)
				return this.Update(ListingPage);
			else
				return this.Insert(ListingPage);
		}

		/// <summary>
		/// Sends the common page fields plus listing_type, listing_order, listing_layout, feed_url,
		/// story and two script fields, javascript and footer_javascript.
		/// </summary>
		public int Insert(ListingPage ListingPage)
		{
			// The returned id is assigned to ListingPage.id; no row means an
			// IndexOutOfRangeException and no change to the id.
			ListingPage.id = this.Sproc("insert_ListingPage")
				.Parameter("@website", ListingPage.website)
				.Parameter("@cms_name", ListingPage.cms_name)
				.Parameter("@cms_description", ListingPage.cms_description)
				.Parameter("@keywords", ListingPage.keywords)
				.Parameter("@display_name_headline", ListingPage.display_name_headline)
				.Parameter("@template_filename", ListingPage.template_filename)
				.Parameter("@sub_title", ListingPage.sub_title)
				.Parameter("@meta_title", ListingPage.meta_title)
				.Parameter("@meta_description", ListingPage.meta_description)
				.Parameter("@friendly_url", ListingPage.friendly_url)
				.Parameter("@link_headline", ListingPage.link_headline)
				.Parameter("@teaser", ListingPage.teaser)
				.Parameter("@listing_type", ListingPage.listing_type)
				.Parameter("@listing_order", ListingPage.listing_order)
				.Parameter("@listing_layout", ListingPage.listing_layout)
				.Parameter("@feed_url", ListingPage.feed_url)
				.Parameter("@story", ListingPage.story)
				.Parameter("@javascript", ListingPage.javascript)
				.Parameter("@footer_javascript", ListingPage.footer_javascript)
				.Parameter("@is_active", ListingPage.is_active)
				.Parameter("@startpublishdate", ListingPage.startpublishdate)
				.Parameter("@endpublishdate", ListingPage.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored on the page.
			return ListingPage.id;
		}

		public int Update(ListingPage ListingPage)
		{
			return this.Sproc("update_ListingPage")
				.Parameter("@id", ListingPage.id)
				.Parameter("@website", ListingPage.website)
				.Parameter("@cms_name", ListingPage.cms_name)
				.Parameter("@cms_description", ListingPage.cms_description)
				.Parameter("@keywords", ListingPage.keywords)
				.Parameter("@display_name_headline", ListingPage.display_name_headline)
				.Parameter("@template_filename", ListingPage.template_filename)
				.Parameter("@sub_title", ListingPage.sub_title)
				.Parameter("@meta_title", ListingPage.meta_title)
				.Parameter("@meta_description", ListingPage.meta_description)
				.Parameter("@friendly_url", ListingPage.friendly_url)
				.Parameter("@link_headline", ListingPage.link_headline)
				.Parameter("@teaser", ListingPage.teaser)
				.Parameter("@listing_type", ListingPage.listing_type)
				.Parameter("@listing_order", ListingPage.listing_order)
				.Parameter("@listing_layout", ListingPage.listing_layout)
				.Parameter("@feed_url", ListingPage.feed_url)
				.Parameter("@story", ListingPage.story)
				.Parameter("@javascript", ListingPage.javascript)
				.Parameter("@footer_javascript", ListingPage.footer_javascript)
				.Parameter("@is_active", ListingPage.is_active)
				.Parameter("@startpublishdate", ListingPage.startpublishdate)
				.Parameter("@endpublishdate", ListingPage.endpublishdate)
				.Execute();
		}

		#endregion // ListingPage

		#region LiveStream
		/// <summary>
		/// LiveStream keys on upper-case ID, like Event, ProgramBlock, Show and Sponsor.
		/// </summary>
		public int Save(LiveStream LiveStream)
		{
			// ID 0 or below inserts; a positive ID updates.
			if (LiveStream.ID > 0)
				return this.Update(LiveStream);
			else
				return this.Insert(LiveStream);
		}

		/// <summary>
		/// Sends the stream fields in PascalCase: four slates, the HlsUrl, HdsUrl and Mp4UrlUrl
		/// addresses, broadcast and watch-now start and end times, countdown and commenting
		/// settings, IS_Active and publish dates. It sends no website parameter.
		/// </summary>
		public int Insert(LiveStream LiveStream)
		{
			// The new key goes into LiveStream.ID.
			LiveStream.ID = this.Sproc("insert_LiveStream")
				.Parameter("@Filename", LiveStream.Filename)
				.Parameter("@Keywords", LiveStream.Keywords)
				.Parameter("@LinkLine", LiveStream.LinkLine)
				.Parameter("@Title", LiveStream.Title)
				.Parameter("@Episode_Synopsis", LiveStream.Episode_Synopsis)
				.Parameter("@PosterPhotoURL", LiveStream.PosterPhotoURL)
				.Parameter("@ThumbnailPhotoURL", LiveStream.ThumbnailPhotoURL)
				.Parameter("@HeroPhotoURL", LiveStream.HeroPhotoURL)
				.Parameter("@PreSlate", LiveStream.PreSlate)
				.Parameter("@PostSlate", LiveStream.PostSlate)
				.Parameter("@ErrorSlate", LiveStream.ErrorSlate)
				.Parameter("@OffSlate", LiveStream.OffSlate)
				.Parameter("@HlsUrl", LiveStream.HlsUrl)
				.Parameter("@HdsUrl", LiveStream.HdsUrl)
				.Parameter("@Mp4UrlUrl", LiveStream.Mp4UrlUrl)
				.Parameter("@Rating", LiveStream.Rating)
				.Parameter("@Duration", LiveStream.Duration)
				.Parameter("@Broadcast_Status", LiveStream.Broadcast_Status)
				.Parameter("@FacebookCommentingScript", LiveStream.FacebookCommentingScript)
				.Parameter("@FacebookCommentingEmbed", LiveStream.FacebookCommentingEmbed)
				.Parameter("@IS_Active", LiveStream.IS_Active)
				.Parameter("@ShowCountdownClock", LiveStream.ShowCountdownClock)
				.Parameter("@BroadcastStartDatetime", LiveStream.BroadcastStartDatetime)
				.Parameter("@BroadcastEndDatetime", LiveStream.BroadcastEndDatetime)
				.Parameter("@WatchNowLinkStartDatetime", LiveStream.WatchNowLinkStartDatetime)
				.Parameter("@WatchNowLinkEndDatetime", LiveStream.WatchNowLinkEndDatetime)
				.Parameter("@StartPublishDate", LiveStream.StartPublishDate)
				.Parameter("@EndPublishDate", LiveStream.EndPublishDate)
				.GetTable().Rows[0][0].ToInt();

			// Returns LiveStream.ID as just assigned.
			return LiveStream.ID;
		}

		public int Update(LiveStream LiveStream)
		{
			return this.Sproc("update_LiveStream")
				.Parameter("@ID", LiveStream.ID)
				.Parameter("@Filename", LiveStream.Filename)
				.Parameter("@Keywords", LiveStream.Keywords)
				.Parameter("@LinkLine", LiveStream.LinkLine)
				.Parameter("@Title", LiveStream.Title)
				.Parameter("@Episode_Synopsis", LiveStream.Episode_Synopsis)
				.Parameter("@PosterPhotoURL", LiveStream.PosterPhotoURL)
				.Parameter("@ThumbnailPhotoURL", LiveStream.ThumbnailPhotoURL)
				.Parameter("@HeroPhotoURL", LiveStream.HeroPhotoURL)
				.Parameter("@PreSlate", LiveStream.PreSlate)
				.Parameter("@PostSlate", LiveStream.PostSlate)
				.Parameter("@ErrorSlate", LiveStream.ErrorSlate)
				.Parameter("@OffSlate", LiveStream.OffSlate)
				.Parameter("@HlsUrl", LiveStream.HlsUrl)
				.Parameter("@HdsUrl", LiveStream.HdsUrl)
				.Parameter("@Mp4UrlUrl", LiveStream.Mp4UrlUrl)
				.Parameter("@Rating", LiveStream.Rating)
				.Parameter("@Duration", LiveStream.Duration)
				.Parameter("@Broadcast_Status", LiveStream.Broadcast_Status)
				.Parameter("@FacebookCommentingScript", LiveStream.FacebookCommentingScript)
				.Parameter("@FacebookCommentingEmbed", LiveStream.FacebookCommentingEmbed)
				.Parameter("@IS_Active", LiveStream.IS_Active)
				.Parameter("@ShowCountdownClock", LiveStream.ShowCountdownClock)
				.Parameter("@BroadcastStartDatetime", LiveStream.BroadcastStartDatetime)
				.Parameter("@BroadcastEndDatetime", LiveStream.BroadcastEndDatetime)
				.Parameter("@WatchNowLinkStartDatetime", LiveStream.WatchNowLinkStartDatetime)
				.Parameter("@WatchNowLinkEndDatetime", LiveStream.WatchNowLinkEndDatetime)
				.Parameter("@StartPublishDate", LiveStream.StartPublishDate)
				.Parameter("@EndPublishDate", LiveStream.EndPublishDate)
				.Execute();
		}

		#endregion // LiveStream

		#region MagazineHomePage
		/// <summary>
		/// Same id routing as the other home page types.
		/// </summary>
		public int Save(MagazineHomePage MagazineHomePage)
		{
			if (MagazineHomePage.id > 0)
				return this.Update(MagazineHomePage);
			else
				return this.Insert(MagazineHomePage);
		}

		/// <summary>
		/// Sends the NetworkHomePage field set plus genre_magazine_label,
		/// specalized_magazine_label, newsstand_url and video_listing_url, all written exactly as
		/// named.
		/// </summary>
		public int Insert(MagazineHomePage MagazineHomePage)
		{
			// The first returned cell becomes MagazineHomePage.id.
			MagazineHomePage.id = this.Sproc("insert_MagazineHomePage")
				.Parameter("@website", MagazineHomePage.website)
				.Parameter("@cms_name", MagazineHomePage.cms_name)
				.Parameter("@cms_description", MagazineHomePage.cms_description)
				.Parameter("@keywords", MagazineHomePage.keywords)
				.Parameter("@display_name_headline", MagazineHomePage.display_name_headline)
				.Parameter("@template_filename", MagazineHomePage.template_filename)
				.Parameter("@sub_title", MagazineHomePage.sub_title)
				.Parameter("@meta_title", MagazineHomePage.meta_title)
				.Parameter("@meta_description", MagazineHomePage.meta_description)
				.Parameter("@friendly_url", MagazineHomePage.friendly_url)
				.Parameter("@link_headline", MagazineHomePage.link_headline)
				.Parameter("@teaser", MagazineHomePage.teaser)
				.Parameter("@listing_type", MagazineHomePage.listing_type)
				.Parameter("@listing_order", MagazineHomePage.listing_order)
				.Parameter("@listing_layout", MagazineHomePage.listing_layout)
				.Parameter("@feed_url", MagazineHomePage.feed_url)
				.Parameter("@story", MagazineHomePage.story)
				.Parameter("@genre_magazine_label", MagazineHomePage.genre_magazine_label)
				.Parameter("@specalized_magazine_label", MagazineHomePage.specalized_magazine_label)
				.Parameter("@newsstand_url", MagazineHomePage.newsstand_url)
				.Parameter("@video_listing_url", MagazineHomePage.video_listing_url)
				.Parameter("@javascript", MagazineHomePage.javascript)
				.Parameter("@is_active", MagazineHomePage.is_active)
				.Parameter("@startpublishdate", MagazineHomePage.startpublishdate)
				.Parameter("@endpublishdate", MagazineHomePage.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored on the object.
			return MagazineHomePage.id;
		}

		public int Update(MagazineHomePage MagazineHomePage)
		{
			return this.Sproc("update_MagazineHomePage")
				.Parameter("@id", MagazineHomePage.id)
				.Parameter("@website", MagazineHomePage.website)
				.Parameter("@cms_name", MagazineHomePage.cms_name)
				.Parameter("@cms_description", MagazineHomePage.cms_description)
				.Parameter("@keywords", MagazineHomePage.keywords)
				.Parameter("@display_name_headline", MagazineHomePage.display_name_headline)
				.Parameter("@template_filename", MagazineHomePage.template_filename)
				.Parameter("@sub_title", MagazineHomePage.sub_title)
				.Parameter("@meta_title", MagazineHomePage.meta_title)
				.Parameter("@meta_description", MagazineHomePage.meta_description)
				.Parameter("@friendly_url", MagazineHomePage.friendly_url)
				.Parameter("@link_headline", MagazineHomePage.link_headline)
				.Parameter("@teaser", MagazineHomePage.teaser)
				.Parameter("@listing_type", MagazineHomePage.listing_type)
				.Parameter("@listing_order", MagazineHomePage.listing_order)
				.Parameter("@listing_layout", MagazineHomePage.listing_layout)
				.Parameter("@feed_url", MagazineHomePage.feed_url)
				.Parameter("@story", MagazineHomePage.story)
				.Parameter("@genre_magazine_label", MagazineHomePage.genre_magazine_label)
				.Parameter("@specalized_magazine_label", MagazineHomePage.specalized_magazine_label)
				.Parameter("@newsstand_url", MagazineHomePage.newsstand_url)
				.Parameter("@video_listing_url", MagazineHomePage.video_listing_url)
				.Parameter("@javascript", MagazineHomePage.javascript)
				.Parameter("@is_active", MagazineHomePage.is_active)
				.Parameter("@startpublishdate", MagazineHomePage.startpublishdate)
				.Parameter("@endpublishdate", MagazineHomePage.endpublishdate)
				.Execute();
		}

		#endregion // MagazineHomePage

		#region MagazineIssue
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(MagazineIssue MagazineIssue)
		{
			if (MagazineIssue.id > 0)
				return this.Update(MagazineIssue);
			else
				return this.Insert(MagazineIssue);
		}

		/// <summary>
		/// Sends the largest field set in this class: issue codes, year and on-sale date, a cover
		/// image, four button label and URL pairs, two link pairs, damid, and four numbered
		/// headline, teaser and image groups. The numbered fields are separate parameters, so a
		/// fifth group would need new parameters here and in both procedures.
		/// </summary>
		public int Insert(MagazineIssue MagazineIssue)
		{
			// The new id is read from Rows[0][0] and assigned to MagazineIssue.id.
			MagazineIssue.id = this.Sproc("insert_MagazineIssue")
				.Parameter("@website", MagazineIssue.website)
				.Parameter("@cms_name", MagazineIssue.cms_name)
				.Parameter("@cms_description", MagazineIssue.cms_description)
				.Parameter("@keywords", MagazineIssue.keywords)
				.Parameter("@display_name_headline", MagazineIssue.display_name_headline)
				.Parameter("@sub_title", MagazineIssue.sub_title)
				.Parameter("@teaser", MagazineIssue.teaser)
				.Parameter("@hero_image_url", MagazineIssue.hero_image_url)
				.Parameter("@photo_caption", MagazineIssue.photo_caption)
				.Parameter("@byline", MagazineIssue.byline)
				.Parameter("@posted_date_", MagazineIssue.posted_date_)
				.Parameter("@display_posted_date", MagazineIssue.display_posted_date)
				.Parameter("@story", MagazineIssue.story)
				.Parameter("@friendly_url", MagazineIssue.friendly_url)
				.Parameter("@link_headline", MagazineIssue.link_headline)
				.Parameter("@page_title", MagazineIssue.page_title)
				.Parameter("@meta_description", MagazineIssue.meta_description)
				.Parameter("@meta_keywords", MagazineIssue.meta_keywords)
				.Parameter("@publication_code", MagazineIssue.publication_code)
				.Parameter("@issue_code", MagazineIssue.issue_code)
				.Parameter("@issue_title", MagazineIssue.issue_title)
				.Parameter("@issue_year", MagazineIssue.issue_year)
				.Parameter("@on_sale_date", MagazineIssue.on_sale_date)
				.Parameter("@issue_cover_image", MagazineIssue.issue_cover_image)
				.Parameter("@button_1_label", MagazineIssue.button_1_label)
				.Parameter("@button_1_url", MagazineIssue.button_1_url)
				.Parameter("@button_2_label", MagazineIssue.button_2_label)
				.Parameter("@button_2_url", MagazineIssue.button_2_url)
				.Parameter("@button_3_label", MagazineIssue.button_3_label)
				.Parameter("@button_3_url", MagazineIssue.button_3_url)
				.Parameter("@button_4_label", MagazineIssue.button_4_label)
				.Parameter("@button_4_url", MagazineIssue.button_4_url)
				.Parameter("@link_1_label", MagazineIssue.link_1_label)
				.Parameter("@link_1_url", MagazineIssue.link_1_url)
				.Parameter("@link_2_label", MagazineIssue.link_2_label)
				.Parameter("@link_2_url", MagazineIssue.link_2_url)
				.Parameter("@damid", MagazineIssue.damid)
				.Parameter("@issue_article_headline1", MagazineIssue.issue_article_headline1)
				.Parameter("@issue_article_teaser1", MagazineIssue.issue_article_teaser1)
				.Parameter("@issue_article_image1", MagazineIssue.issue_article_image1)
				.Parameter("@issue_article_headline2", MagazineIssue.issue_article_headline2)
				.Parameter("@issue_article_teaser2", MagazineIssue.issue_article_teaser2)
				.Parameter("@issue_article_image2", MagazineIssue.issue_article_image2)
				.Parameter("@issue_article_headline3", MagazineIssue.issue_article_headline3)
				.Parameter("@issue_article_teaser3", MagazineIssue.issue_article_teaser3)
				.Parameter("@issue_article_image3", MagazineIssue.issue_article_image3)
				.Parameter("@issue_article_headline4", MagazineIssue.issue_article_headline4)
				.Parameter("@issue_article_teaser4", MagazineIssue.issue_article_teaser4)
				.Parameter("@issue_article_image4", MagazineIssue.issue_article_image4)
				.Parameter("@javascript", MagazineIssue.javascript)
				.Parameter("@is_active", MagazineIssue.is_active)
				.Parameter("@startpublishdate", MagazineIssue.startpublishdate)
				.Parameter("@endpublishdate", MagazineIssue.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns MagazineIssue.id after the assignment.
			return MagazineIssue.id;
		}

		public int Update(MagazineIssue MagazineIssue)
		{
			return this.Sproc("update_MagazineIssue")
				.Parameter("@id", MagazineIssue.id)
				.Parameter("@website", MagazineIssue.website)
				.Parameter("@cms_name", MagazineIssue.cms_name)
				.Parameter("@cms_description", MagazineIssue.cms_description)
				.Parameter("@keywords", MagazineIssue.keywords)
				.Parameter("@display_name_headline", MagazineIssue.display_name_headline)
				.Parameter("@sub_title", MagazineIssue.sub_title)
				.Parameter("@teaser", MagazineIssue.teaser)
				.Parameter("@hero_image_url", MagazineIssue.hero_image_url)
				.Parameter("@photo_caption", MagazineIssue.photo_caption)
				.Parameter("@byline", MagazineIssue.byline)
				.Parameter("@posted_date_", MagazineIssue.posted_date_)
				.Parameter("@display_posted_date", MagazineIssue.display_posted_date)
				.Parameter("@story", MagazineIssue.story)
				.Parameter("@friendly_url", MagazineIssue.friendly_url)
				.Parameter("@link_headline", MagazineIssue.link_headline)
				.Parameter("@page_title", MagazineIssue.page_title)
				.Parameter("@meta_description", MagazineIssue.meta_description)
				.Parameter("@meta_keywords", MagazineIssue.meta_keywords)
				.Parameter("@publication_code", MagazineIssue.publication_code)
				.Parameter("@issue_code", MagazineIssue.issue_code)
				.Parameter("@issue_title", MagazineIssue.issue_title)
				.Parameter("@issue_year", MagazineIssue.issue_year)
				.Parameter("@on_sale_date", MagazineIssue.on_sale_date)
				.Parameter("@issue_cover_image", MagazineIssue.issue_cover_image)
				.Parameter("@button_1_label", MagazineIssue.button_1_label)
				.Parameter("@button_1_url", MagazineIssue.button_1_url)
				.Parameter("@button_2_label", MagazineIssue.button_2_label)
				.Parameter("@button_2_url", MagazineIssue.button_2_url)
				.Parameter("@button_3_label", MagazineIssue.button_3_label)
				.Parameter("@button_3_url", MagazineIssue.button_3_url)
				.Parameter("@button_4_label", MagazineIssue.button_4_label)
				.Parameter("@button_4_url", MagazineIssue.button_4_url)
				.Parameter("@link_1_label", MagazineIssue.link_1_label)
				.Parameter("@link_1_url", MagazineIssue.link_1_url)
				.Parameter("@link_2_label", MagazineIssue.link_2_label)
				.Parameter("@link_2_url", MagazineIssue.link_2_url)
				.Parameter("@damid", MagazineIssue.damid)
				.Parameter("@issue_article_headline1", MagazineIssue.issue_article_headline1)
				.Parameter("@issue_article_teaser1", MagazineIssue.issue_article_teaser1)
				.Parameter("@issue_article_image1", MagazineIssue.issue_article_image1)
				.Parameter("@issue_article_headline2", MagazineIssue.issue_article_headline2)
				.Parameter("@issue_article_teaser2", MagazineIssue.issue_article_teaser2)
				.Parameter("@issue_article_image2", MagazineIssue.issue_article_image2)
				.Parameter("@issue_article_headline3", MagazineIssue.issue_article_headline3)
				.Parameter("@issue_article_teaser3", MagazineIssue.issue_article_teaser3)
				.Parameter("@issue_article_image3", MagazineIssue.issue_article_image3)
				.Parameter("@issue_article_headline4", MagazineIssue.issue_article_headline4)
				.Parameter("@issue_article_teaser4", MagazineIssue.issue_article_teaser4)
				.Parameter("@issue_article_image4", MagazineIssue.issue_article_image4)
				.Parameter("@javascript", MagazineIssue.javascript)
				.Parameter("@is_active", MagazineIssue.is_active)
				.Parameter("@startpublishdate", MagazineIssue.startpublishdate)
				.Parameter("@endpublishdate", MagazineIssue.endpublishdate)
				.Execute();
		}

		#endregion // MagazineIssue

		#region Menu
		/// <summary>
		/// Same routing; a Menu with id 0 is inserted.
		/// </summary>
		public int Save(Menu Menu)
		{
			if (Menu.id > 0)
				return this.Update(Menu);
			else
				return this.Insert(Menu);
		}

		/// <summary>
		/// Sends ten fields, with css_class and menu_level added to the common set. MenuItems sends
		/// these plus alt_text, url and url_target.
		/// </summary>
		public int Insert(Menu Menu)
		{
			// The returned cell becomes Menu.id through ToInt.
			Menu.id = this.Sproc("insert_Menu")
				.Parameter("@website", Menu.website)
				.Parameter("@cms_name", Menu.cms_name)
				.Parameter("@cms_description", Menu.cms_description)
				.Parameter("@keywords", Menu.keywords)
				.Parameter("@display_name_headline", Menu.display_name_headline)
				.Parameter("@css_class", Menu.css_class)
				.Parameter("@menu_level", Menu.menu_level)
				.Parameter("@is_active", Menu.is_active)
				.Parameter("@startpublishdate", Menu.startpublishdate)
				.Parameter("@endpublishdate", Menu.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now held by the Menu.
			return Menu.id;
		}

		public int Update(Menu Menu)
		{
			return this.Sproc("update_Menu")
				.Parameter("@id", Menu.id)
				.Parameter("@website", Menu.website)
				.Parameter("@cms_name", Menu.cms_name)
				.Parameter("@cms_description", Menu.cms_description)
				.Parameter("@keywords", Menu.keywords)
				.Parameter("@display_name_headline", Menu.display_name_headline)
				.Parameter("@css_class", Menu.css_class)
				.Parameter("@menu_level", Menu.menu_level)
				.Parameter("@is_active", Menu.is_active)
				.Parameter("@startpublishdate", Menu.startpublishdate)
				.Parameter("@endpublishdate", Menu.endpublishdate)
				.Execute();
		}

		#endregion // Menu

		#region MenuItems
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(MenuItems MenuItems)
		{
			if (MenuItems.id > 0)
				return this.Update(MenuItems);
			else
				return this.Insert(MenuItems);
		}

		/// <summary>
		/// Sends thirteen fields: the Menu set plus alt_text, url and url_target.
		/// </summary>
		public int Insert(MenuItems MenuItems)
		{
			// The new id is assigned to MenuItems.id before returning.
			MenuItems.id = this.Sproc("insert_MenuItems")
				.Parameter("@website", MenuItems.website)
				.Parameter("@cms_name", MenuItems.cms_name)
				.Parameter("@cms_description", MenuItems.cms_description)
				.Parameter("@keywords", MenuItems.keywords)
				.Parameter("@display_name_headline", MenuItems.display_name_headline)
				.Parameter("@alt_text", MenuItems.alt_text)
				.Parameter("@url", MenuItems.url)
				.Parameter("@url_target", MenuItems.url_target)
				.Parameter("@css_class", MenuItems.css_class)
				.Parameter("@menu_level", MenuItems.menu_level)
				.Parameter("@is_active", MenuItems.is_active)
				.Parameter("@startpublishdate", MenuItems.startpublishdate)
				.Parameter("@endpublishdate", MenuItems.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns MenuItems.id after the assignment above.
			return MenuItems.id;
		}

		public int Update(MenuItems MenuItems)
		{
			return this.Sproc("update_MenuItems")
				.Parameter("@id", MenuItems.id)
				.Parameter("@website", MenuItems.website)
				.Parameter("@cms_name", MenuItems.cms_name)
				.Parameter("@cms_description", MenuItems.cms_description)
				.Parameter("@keywords", MenuItems.keywords)
				.Parameter("@display_name_headline", MenuItems.display_name_headline)
				.Parameter("@alt_text", MenuItems.alt_text)
				.Parameter("@url", MenuItems.url)
				.Parameter("@url_target", MenuItems.url_target)
				.Parameter("@css_class", MenuItems.css_class)
				.Parameter("@menu_level", MenuItems.menu_level)
				.Parameter("@is_active", MenuItems.is_active)
				.Parameter("@startpublishdate", MenuItems.startpublishdate)
				.Parameter("@endpublishdate", MenuItems.endpublishdate)
				.Execute();
		}

		#endregion // MenuItems

		#region ZALTEREX_Angler_Statistics
		/// <summary>
		/// Routes on id like every other Save here.
		/// </summary>
		public int Save(ZALTEREX_Angler_Statistics ZALTEREX_Angler_Statistics)
		{
			if (ZALTEREX_Angler_Statistics.id > 0)
				return this.Update(ZALTEREX_Angler_Statistics);
			else
				return this.Insert(ZALTEREX_Angler_Statistics);
		}

		/// <summary>
		/// Sends the statistics as separate counters: appearance counts, first to third place
		/// finishes, Total_Wins, and weight split into Total_Weight_Pounds and Total_Weight_Ounces.
		/// No conversion happens here, so 12 pounds 9 ounces is sent as 12 and 9 exactly as held on
		/// the object.
		/// </summary>
		public int Insert(ZALTEREX_Angler_Statistics ZALTEREX_Angler_Statistics)
		{
			// The first returned cell becomes the statistics row's id.
			ZALTEREX_Angler_Statistics.id = this.Sproc("insert_ZALTEREX_Angler_Statistics")
				.Parameter("@website", ZALTEREX_Angler_Statistics.website)
				.Parameter("@cms_name", ZALTEREX_Angler_Statistics.cms_name)
				.Parameter("@cms_description", ZALTEREX_Angler_Statistics.cms_description)
				.Parameter("@keywords", ZALTEREX_Angler_Statistics.keywords)
				.Parameter("@Angler", ZALTEREX_Angler_Statistics.Angler)
				.Parameter("@Total_ZALTEREX_Events", ZALTEREX_Angler_Statistics.Total_ZALTEREX_Events)
				.Parameter("@Cup_Apperances", ZALTEREX_Angler_Statistics.Cup_Apperances)
				.Parameter("@Select_Apperances", ZALTEREX_Angler_Statistics.Select_Apperances)
				.Parameter("@Championship_Apperances", ZALTEREX_Angler_Statistics.Championship_Apperances)
				.Parameter("@World_Championship_Apperances", ZALTEREX_Angler_Statistics.World_Championship_Apperances)
				.Parameter("@First_Place_Finishes", ZALTEREX_Angler_Statistics.First_Place_Finishes)
				.Parameter("@Second_Place_Finishes", ZALTEREX_Angler_Statistics.Second_Place_Finishes)
				.Parameter("@Third_Place_Finishes", ZALTEREX_Angler_Statistics.Third_Place_Finishes)
				.Parameter("@Total_Weight_Pounds", ZALTEREX_Angler_Statistics.Total_Weight_Pounds)
				.Parameter("@Total_Weight_Ounces", ZALTEREX_Angler_Statistics.Total_Weight_Ounces)
				.Parameter("@Total_Wins", ZALTEREX_Angler_Statistics.Total_Wins)
				.Parameter("@is_active", ZALTEREX_Angler_Statistics.is_active)
				.Parameter("@startpublishdate", ZALTEREX_Angler_Statistics.startpublishdate)
				.Parameter("@endpublishdate", ZALTEREX_Angler_Statistics.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id just stored.
			return ZALTEREX_Angler_Statistics.id;
		}

		public int Update(ZALTEREX_Angler_Statistics ZALTEREX_Angler_Statistics)
		{
			return this.Sproc("update_ZALTEREX_Angler_Statistics")
				.Parameter("@id", ZALTEREX_Angler_Statistics.id)
				.Parameter("@website", ZALTEREX_Angler_Statistics.website)
				.Parameter("@cms_name", ZALTEREX_Angler_Statistics.cms_name)
				.Parameter("@cms_description", ZALTEREX_Angler_Statistics.cms_description)
				.Parameter("@keywords", ZALTEREX_Angler_Statistics.keywords)
				.Parameter("@Angler", ZALTEREX_Angler_Statistics.Angler)
				.Parameter("@Total_ZALTEREX_Events", ZALTEREX_Angler_Statistics.Total_ZALTEREX_Events)
				.Parameter("@Cup_Apperances", ZALTEREX_Angler_Statistics.Cup_Apperances)
				.Parameter("@Select_Apperances", ZALTEREX_Angler_Statistics.Select_Apperances)
				.Parameter("@Championship_Apperances", ZALTEREX_Angler_Statistics.Championship_Apperances)
				.Parameter("@World_Championship_Apperances", ZALTEREX_Angler_Statistics.World_Championship_Apperances)
				.Parameter("@First_Place_Finishes", ZALTEREX_Angler_Statistics.First_Place_Finishes)
				.Parameter("@Second_Place_Finishes", ZALTEREX_Angler_Statistics.Second_Place_Finishes)
				.Parameter("@Third_Place_Finishes", ZALTEREX_Angler_Statistics.Third_Place_Finishes)
				.Parameter("@Total_Weight_Pounds", ZALTEREX_Angler_Statistics.Total_Weight_Pounds)
				.Parameter("@Total_Weight_Ounces", ZALTEREX_Angler_Statistics.Total_Weight_Ounces)
				.Parameter("@Total_Wins", ZALTEREX_Angler_Statistics.Total_Wins)
				.Parameter("@is_active", ZALTEREX_Angler_Statistics.is_active)
				.Parameter("@startpublishdate", ZALTEREX_Angler_Statistics.startpublishdate)
				.Parameter("@endpublishdate", ZALTEREX_Angler_Statistics.endpublishdate)
				.Execute();
		}

		#endregion // ZALTEREX_Angler_Statistics

		#region ZALTEREX_Event
		/// <summary>
		/// Same id routing as the other Save methods.
		/// </summary>
		public int Save(ZALTEREX_Event ZALTEREX_Event)
		{
			if (ZALTEREX_Event.id > 0)
				return this.Update(ZALTEREX_Event);
			else
				return this.Insert(ZALTEREX_Event);
		}

		public int Insert(ZALTEREX_Event ZALTEREX_Event)
		{
			// The value returned by insert_ZALTEREX_Event replaces the id that was just sent as
			// @id.
			ZALTEREX_Event.id = this.Sproc("insert_ZALTEREX_Event")
				.Parameter("@id", ZALTEREX_Event.id)
				.Parameter("@category", ZALTEREX_Event.category)
				.Parameter("@website", ZALTEREX_Event.website)
				.Parameter("@cms_name", ZALTEREX_Event.cms_name)
				.Parameter("@cms_description", ZALTEREX_Event.cms_description)
				.Parameter("@keywords", ZALTEREX_Event.keywords)
				.Parameter("@display_name_headline", ZALTEREX_Event.display_name_headline)
				.Parameter("@template_filename", ZALTEREX_Event.template_filename)
				.Parameter("@sub_title", ZALTEREX_Event.sub_title)
				.Parameter("@meta_title", ZALTEREX_Event.meta_title)
				.Parameter("@meta_description", ZALTEREX_Event.meta_description)
				.Parameter("@friendly_url", ZALTEREX_Event.friendly_url)
				.Parameter("@link_headline", ZALTEREX_Event.link_headline)
				.Parameter("@teaser", ZALTEREX_Event.teaser)
				.Parameter("@listing_type", ZALTEREX_Event.listing_type)
				.Parameter("@listing_order", ZALTEREX_Event.listing_order)
				.Parameter("@feed_url", ZALTEREX_Event.feed_url)
				.Parameter("@event_start_date", ZALTEREX_Event.event_start_date)
				.Parameter("@event_end_date", ZALTEREX_Event.event_end_date)
				.Parameter("@event_type", ZALTEREX_Event.event_type)
				.Parameter("@tournament_status", ZALTEREX_Event.tournament_status)
				.Parameter("@current_round", ZALTEREX_Event.current_round)
				.Parameter("@scoring_event_id", ZALTEREX_Event.scoring_event_id)
				.Parameter("@cup_cutline_suddendeath_day_5", ZALTEREX_Event.cup_cutline_suddendeath_day_5)
				.Parameter("@cup_cutline_suddendeath_day_6", ZALTEREX_Event.cup_cutline_suddendeath_day_6)
				.Parameter("@javascript", ZALTEREX_Event.javascript)
				.Parameter("@large_thumbnail_image_url", ZALTEREX_Event.large_thumbnail_image_url)
				.Parameter("@small_thumbnail_image_url", ZALTEREX_Event.small_thumbnail_image_url)
				.Parameter("@is_active", ZALTEREX_Event.is_active)
				.Parameter("@startpublishdate", ZALTEREX_Event.startpublishdate)
				.Parameter("@endpublishdate", ZALTEREX_Event.endpublishdate)
				.Parameter("@createdate", ZALTEREX_Event.createdate)
				.Parameter("@modifydate", ZALTEREX_Event.modifydate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the new id now stored on the object.
			return ZALTEREX_Event.id;
		}

		public int Update(ZALTEREX_Event ZALTEREX_Event)
		{
			return this.Sproc("update_ZALTEREX_Event")
				.Parameter("@id", ZALTEREX_Event.id)
				.Parameter("@website", ZALTEREX_Event.website)
				.Parameter("@cms_name", ZALTEREX_Event.cms_name)
				.Parameter("@cms_description", ZALTEREX_Event.cms_description)
				.Parameter("@keywords", ZALTEREX_Event.keywords)
				.Parameter("@display_name_headline", ZALTEREX_Event.display_name_headline)
				.Parameter("@template_filename", ZALTEREX_Event.template_filename)
				.Parameter("@sub_title", ZALTEREX_Event.sub_title)
				.Parameter("@meta_title", ZALTEREX_Event.meta_title)
				.Parameter("@meta_description", ZALTEREX_Event.meta_description)
				.Parameter("@friendly_url", ZALTEREX_Event.friendly_url)
				.Parameter("@link_headline", ZALTEREX_Event.link_headline)
				.Parameter("@teaser", ZALTEREX_Event.teaser)
				.Parameter("@listing_type", ZALTEREX_Event.listing_type)
				.Parameter("@listing_order", ZALTEREX_Event.listing_order)
				.Parameter("@feed_url", ZALTEREX_Event.feed_url)
				.Parameter("@event_start_date", ZALTEREX_Event.event_start_date)
				.Parameter("@event_end_date", ZALTEREX_Event.event_end_date)
				.Parameter("@event_type", ZALTEREX_Event.event_type)
				.Parameter("@tournament_status", ZALTEREX_Event.tournament_status)
				.Parameter("@current_round", ZALTEREX_Event.current_round)
				.Parameter("@scoring_event_id", ZALTEREX_Event.scoring_event_id)
				.Parameter("@cup_cutline_suddendeath_day_5", ZALTEREX_Event.cup_cutline_suddendeath_day_5)
				.Parameter("@cup_cutline_suddendeath_day_6", ZALTEREX_Event.cup_cutline_suddendeath_day_6)
				.Parameter("@javascript", ZALTEREX_Event.javascript)
				.Parameter("@large_thumbnail_image_url", ZALTEREX_Event.large_thumbnail_image_url)
				.Parameter("@small_thumbnail_image_url", ZALTEREX_Event.small_thumbnail_image_url)
				.Parameter("@is_active", ZALTEREX_Event.is_active)
				.Parameter("@startpublishdate", ZALTEREX_Event.startpublishdate)
				.Parameter("@endpublishdate", ZALTEREX_Event.endpublishdate)
				.Execute();
		}

		#endregion // ZALTEREX_Event

		#region ZALTEREX_Lake
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(ZALTEREX_Lake ZALTEREX_Lake)
		{
			if (ZALTEREX_Lake.id > 0)
				return this.Update(ZALTEREX_Lake);
			else
				return this.Insert(ZALTEREX_Lake);
		}

		/// <summary>
		/// Sends the common page fields plus event_id, event_round_id, event_day_id and
		/// event_day_id_optional, each as a plain value with no lookup in this class.
		/// </summary>
		public int Insert(ZALTEREX_Lake ZALTEREX_Lake)
		{
			// The new id is written onto the object.
			ZALTEREX_Lake.id = this.Sproc("insert_ZALTEREX_Lake")
				.Parameter("@website", ZALTEREX_Lake.website)
				.Parameter("@cms_name", ZALTEREX_Lake.cms_name)
				.Parameter("@cms_description", ZALTEREX_Lake.cms_description)
				.Parameter("@keywords", ZALTEREX_Lake.keywords)
				.Parameter("@display_name_headline", ZALTEREX_Lake.display_name_headline)
				.Parameter("@template_filename", ZALTEREX_Lake.template_filename)
				.Parameter("@sub_title", ZALTEREX_Lake.sub_title)
				.Parameter("@meta_title", ZALTEREX_Lake.meta_title)
				.Parameter("@meta_description", ZALTEREX_Lake.meta_description)
				.Parameter("@friendly_url", ZALTEREX_Lake.friendly_url)
				.Parameter("@link_headline", ZALTEREX_Lake.link_headline)
				.Parameter("@teaser", ZALTEREX_Lake.teaser)
				.Parameter("@event_id", ZALTEREX_Lake.event_id)
				.Parameter("@event_round_id", ZALTEREX_Lake.event_round_id)
				.Parameter("@event_day_id", ZALTEREX_Lake.event_day_id)
				.Parameter("@event_day_id_optional", ZALTEREX_Lake.event_day_id_optional)
				.Parameter("@is_active", ZALTEREX_Lake.is_active)
				.Parameter("@startpublishdate", ZALTEREX_Lake.startpublishdate)
				.Parameter("@endpublishdate", ZALTEREX_Lake.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now held by the object.
			return ZALTEREX_Lake.id;
		}

		public int Update(ZALTEREX_Lake ZALTEREX_Lake)
		{
			return this.Sproc("update_ZALTEREX_Lake")
				.Parameter("@id", ZALTEREX_Lake.id)
				.Parameter("@website", ZALTEREX_Lake.website)
				.Parameter("@cms_name", ZALTEREX_Lake.cms_name)
				.Parameter("@cms_description", ZALTEREX_Lake.cms_description)
				.Parameter("@keywords", ZALTEREX_Lake.keywords)
				.Parameter("@display_name_headline", ZALTEREX_Lake.display_name_headline)
				.Parameter("@template_filename", ZALTEREX_Lake.template_filename)
				.Parameter("@sub_title", ZALTEREX_Lake.sub_title)
				.Parameter("@meta_title", ZALTEREX_Lake.meta_title)
				.Parameter("@meta_description", ZALTEREX_Lake.meta_description)
				.Parameter("@friendly_url", ZALTEREX_Lake.friendly_url)
				.Parameter("@link_headline", ZALTEREX_Lake.link_headline)
				.Parameter("@teaser", ZALTEREX_Lake.teaser)
				.Parameter("@event_id", ZALTEREX_Lake.event_id)
				.Parameter("@event_round_id", ZALTEREX_Lake.event_round_id)
				.Parameter("@event_day_id", ZALTEREX_Lake.event_day_id)
				.Parameter("@event_day_id_optional", ZALTEREX_Lake.event_day_id_optional)
				.Parameter("@is_active", ZALTEREX_Lake.is_active)
				.Parameter("@startpublishdate", ZALTEREX_Lake.startpublishdate)
				.Parameter("@endpublishdate", ZALTEREX_Lake.endpublishdate)
				.Execute();
		}

		#endregion // ZALTEREX_Lake

		#region NetworkHomePage
		/// <summary>
		/// Same routing as the other home page types.
		/// </summary>
		public int Save(NetworkHomePage NetworkHomePage)
		{
			if (NetworkHomePage.id > 0)
				return this.Update(NetworkHomePage);
			else
				return this.Insert(NetworkHomePage);
		}

		/// <summary>
		/// Sends the common page fields plus the listing type, order and layout fields, feed_url,
		/// story and javascript. MagazineHomePage and PortalHomePage extend this same set.
		/// </summary>
		public int Insert(NetworkHomePage NetworkHomePage)
		{
			// The first cell of the first row becomes NetworkHomePage.id.
			NetworkHomePage.id = this.Sproc("insert_NetworkHomePage")
				.Parameter("@website", NetworkHomePage.website)
				.Parameter("@cms_name", NetworkHomePage.cms_name)
				.Parameter("@cms_description", NetworkHomePage.cms_description)
				.Parameter("@keywords", NetworkHomePage.keywords)
				.Parameter("@display_name_headline", NetworkHomePage.display_name_headline)
				.Parameter("@template_filename", NetworkHomePage.template_filename)
				.Parameter("@sub_title", NetworkHomePage.sub_title)
				.Parameter("@meta_title", NetworkHomePage.meta_title)
				.Parameter("@meta_description", NetworkHomePage.meta_description)
				.Parameter("@friendly_url", NetworkHomePage.friendly_url)
				.Parameter("@link_headline", NetworkHomePage.link_headline)
				.Parameter("@teaser", NetworkHomePage.teaser)
				.Parameter("@listing_type", NetworkHomePage.listing_type)
				.Parameter("@listing_order", NetworkHomePage.listing_order)
				.Parameter("@listing_layout", NetworkHomePage.listing_layout)
				.Parameter("@feed_url", NetworkHomePage.feed_url)
				.Parameter("@story", NetworkHomePage.story)
				.Parameter("@javascript", NetworkHomePage.javascript)
				.Parameter("@is_active", NetworkHomePage.is_active)
				.Parameter("@startpublishdate", NetworkHomePage.startpublishdate)
				.Parameter("@endpublishdate", NetworkHomePage.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored.
			return NetworkHomePage.id;
		}

		public int Update(NetworkHomePage NetworkHomePage)
		{
			return this.Sproc("update_NetworkHomePage")
				.Parameter("@id", NetworkHomePage.id)
				.Parameter("@website", NetworkHomePage.website)
				.Parameter("@cms_name", NetworkHomePage.cms_name)
				.Parameter("@cms_description", NetworkHomePage.cms_description)
				.Parameter("@keywords", NetworkHomePage.keywords)
				.Parameter("@display_name_headline", NetworkHomePage.display_name_headline)
				.Parameter("@template_filename", NetworkHomePage.template_filename)
				.Parameter("@sub_title", NetworkHomePage.sub_title)
				.Parameter("@meta_title", NetworkHomePage.meta_title)
				.Parameter("@meta_description", NetworkHomePage.meta_description)
				.Parameter("@friendly_url", NetworkHomePage.friendly_url)
				.Parameter("@link_headline", NetworkHomePage.link_headline)
				.Parameter("@teaser", NetworkHomePage.teaser)
				.Parameter("@listing_type", NetworkHomePage.listing_type)
				.Parameter("@listing_order", NetworkHomePage.listing_order)
				.Parameter("@listing_layout", NetworkHomePage.listing_layout)
				.Parameter("@feed_url", NetworkHomePage.feed_url)
				.Parameter("@story", NetworkHomePage.story)
				.Parameter("@javascript", NetworkHomePage.javascript)
				.Parameter("@is_active", NetworkHomePage.is_active)
				.Parameter("@startpublishdate", NetworkHomePage.startpublishdate)
				.Parameter("@endpublishdate", NetworkHomePage.endpublishdate)
				.Execute();
		}

		#endregion // NetworkHomePage

		#region Newsletter
		/// <summary>
		/// Same id rule; a Newsletter with id 0 is inserted.
		/// </summary>
		public int Save(Newsletter Newsletter)
		{
			if (Newsletter.id > 0)
				return this.Update(Newsletter);
			else
				return this.Insert(Newsletter);
		}

		public int Insert(Newsletter Newsletter)
		{
			// The new id is assigned to Newsletter.id.
			Newsletter.id = this.Sproc("insert_Newsletter")
				.Parameter("@website", Newsletter.website)
				.Parameter("@cms_name", Newsletter.cms_name)
				.Parameter("@cms_description", Newsletter.cms_description)
				.Parameter("@keywords", Newsletter.keywords)
				.Parameter("@Title", Newsletter.Title)
				.Parameter("@WebsiteLogoSrc", Newsletter.WebsiteLogoSrc)
				.Parameter("@Template", Newsletter.Template)
				.Parameter("@HeroButtonURL", Newsletter.HeroButtonURL)
				.Parameter("@HeroButtonText", Newsletter.HeroButtonText)
				.Parameter("@HeroButtonImageSrc", Newsletter.HeroButtonImageSrc)
				.Parameter("@Site1LinkURL", Newsletter.Site1LinkURL)
				.Parameter("@Site1LinkImageSrc", Newsletter.Site1LinkImageSrc)
				.Parameter("@Site2LinkURL", Newsletter.Site2LinkURL)
				.Parameter("@Site2LinkImageSrc", Newsletter.Site2LinkImageSrc)
				.Parameter("@Site3LinkURL", Newsletter.Site3LinkURL)
				.Parameter("@Site3LinkImageSrc", Newsletter.Site3LinkImageSrc)
				.Parameter("@CSS", Newsletter.CSS)
				.Parameter("@Footer", Newsletter.Footer)
				.Parameter("@Header", Newsletter.Header)
				.Parameter("@startpublishdate", Newsletter.startpublishdate)
				.Parameter("@endpublishdate", Newsletter.endpublishdate)
				.Parameter("@Archived", Newsletter.Archived)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id just stored.
			return Newsletter.id;
		}

		public int Update(Newsletter Newsletter)
		{
			return this.Sproc("update_Newsletter")
				.Parameter("@id", Newsletter.id)
				.Parameter("@website", Newsletter.website)
				.Parameter("@cms_name", Newsletter.cms_name)
				.Parameter("@cms_description", Newsletter.cms_description)
				.Parameter("@keywords", Newsletter.keywords)
				.Parameter("@Title", Newsletter.Title)
				.Parameter("@WebsiteLogoSrc", Newsletter.WebsiteLogoSrc)
				.Parameter("@Template", Newsletter.Template)
				.Parameter("@HeroButtonURL", Newsletter.HeroButtonURL)
				.Parameter("@HeroButtonText", Newsletter.HeroButtonText)
				.Parameter("@HeroButtonImageSrc", Newsletter.HeroButtonImageSrc)
				.Parameter("@Site1LinkURL", Newsletter.Site1LinkURL)
				.Parameter("@Site1LinkImageSrc", Newsletter.Site1LinkImageSrc)
				.Parameter("@Site2LinkURL", Newsletter.Site2LinkURL)
				.Parameter("@Site2LinkImageSrc", Newsletter.Site2LinkImageSrc)
				.Parameter("@Site3LinkURL", Newsletter.Site3LinkURL)
				.Parameter("@Site3LinkImageSrc", Newsletter.Site3LinkImageSrc)
				.Parameter("@CSS", Newsletter.CSS)
				.Parameter("@Footer", Newsletter.Footer)
				.Parameter("@Header", Newsletter.Header)
				.Parameter("@startpublishdate", Newsletter.startpublishdate)
				.Parameter("@endpublishdate", Newsletter.endpublishdate)
				.Parameter("@Archived", Newsletter.Archived)
				.Execute();
		}

		#endregion // Newsletter

		#region NewsletterItems
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(NewsletterItems NewsletterItems)
		{
			if (NewsletterItems.id > 0)
				return this.Update(NewsletterItems);
			else
				return this.Insert(NewsletterItems);
		}

		public int Insert(NewsletterItems NewsletterItems)
		{
			// The returned id is written to NewsletterItems.id.
			NewsletterItems.id = this.Sproc("insert_NewsletterItems")
				.Parameter("@website", NewsletterItems.website)
				.Parameter("@cms_name", NewsletterItems.cms_name)
				.Parameter("@cms_description", NewsletterItems.cms_description)
				.Parameter("@keywords", NewsletterItems.keywords)
				.Parameter("@Headline", NewsletterItems.Headline)
				.Parameter("@SubHeadline", NewsletterItems.SubHeadline)
				.Parameter("@ItemType", NewsletterItems.ItemType)
				.Parameter("@Teaser", NewsletterItems.Teaser)
				.Parameter("@ItemImageSrc", NewsletterItems.ItemImageSrc)
				.Parameter("@ItemURL", NewsletterItems.ItemURL)
				.Parameter("@ButtonImageSrc", NewsletterItems.ButtonImageSrc)
				.Parameter("@ButtonText", NewsletterItems.ButtonText)
				.Parameter("@startpublishdate", NewsletterItems.startpublishdate)
				.Parameter("@endpublishdate", NewsletterItems.endpublishdate)
				.Parameter("@Archived", NewsletterItems.Archived)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now on the item.
			return NewsletterItems.id;
		}

		public int Update(NewsletterItems NewsletterItems)
		{
			return this.Sproc("update_NewsletterItems")
				.Parameter("@id", NewsletterItems.id)
				.Parameter("@website", NewsletterItems.website)
				.Parameter("@cms_name", NewsletterItems.cms_name)
				.Parameter("@cms_description", NewsletterItems.cms_description)
				.Parameter("@keywords", NewsletterItems.keywords)
				.Parameter("@Headline", NewsletterItems.Headline)
				.Parameter("@SubHeadline", NewsletterItems.SubHeadline)
				.Parameter("@ItemType", NewsletterItems.ItemType)
				.Parameter("@Teaser", NewsletterItems.Teaser)
				.Parameter("@ItemImageSrc", NewsletterItems.ItemImageSrc)
				.Parameter("@ItemURL", NewsletterItems.ItemURL)
				.Parameter("@ButtonImageSrc", NewsletterItems.ButtonImageSrc)
				.Parameter("@ButtonText", NewsletterItems.ButtonText)
				.Parameter("@startpublishdate", NewsletterItems.startpublishdate)
				.Parameter("@endpublishdate", NewsletterItems.endpublishdate)
				.Parameter("@Archived", NewsletterItems.Archived)
				.Execute();
		}

		#endregion // NewsletterItems

		#region Parent_Region
		/// <summary>
		/// Same routing as Region, which sends the same field shape to its own procedures.
		/// </summary>
		public int Save(Parent_Region Parent_Region)
		{
			if (Parent_Region.id > 0)
				return this.Update(Parent_Region);
			else
				return this.Insert(Parent_Region);
		}

		/// <summary>
		/// Sends the shared nine-field shape described at ArticleContentType.
		/// </summary>
		public int Insert(Parent_Region Parent_Region)
		{
			// The new id becomes Parent_Region.id.
			Parent_Region.id = this.Sproc("insert_Parent_Region")
				.Parameter("@website", Parent_Region.website)
				.Parameter("@cms_name", Parent_Region.cms_name)
				.Parameter("@cms_description", Parent_Region.cms_description)
				.Parameter("@keywords", Parent_Region.keywords)
				.Parameter("@display_name_headline", Parent_Region.display_name_headline)
				.Parameter("@page_title", Parent_Region.page_title)
				.Parameter("@is_active", Parent_Region.is_active)
				.Parameter("@startpublishdate", Parent_Region.startpublishdate)
				.Parameter("@endpublishdate", Parent_Region.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return Parent_Region.id;
		}

		public int Update(Parent_Region Parent_Region)
		{
			return this.Sproc("update_Parent_Region")
				.Parameter("@id", Parent_Region.id)
				.Parameter("@website", Parent_Region.website)
				.Parameter("@cms_name", Parent_Region.cms_name)
				.Parameter("@cms_description", Parent_Region.cms_description)
				.Parameter("@keywords", Parent_Region.keywords)
				.Parameter("@display_name_headline", Parent_Region.display_name_headline)
				.Parameter("@page_title", Parent_Region.page_title)
				.Parameter("@is_active", Parent_Region.is_active)
				.Parameter("@startpublishdate", Parent_Region.startpublishdate)
				.Parameter("@endpublishdate", Parent_Region.endpublishdate)
				.Execute();
		}

		#endregion // Parent_Region

		#region Personality_Host
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(Personality_Host Personality_Host)
		{
			if (Personality_Host.id > 0)
				return this.Update(Personality_Host);
			else
				return this.Insert(Personality_Host);
		}

		/// <summary>
		/// Sends the profile fields: first_name and last_name separately, hero, thumbnail and
		/// cutout image URLs, photo_caption, personality_type and story, along with the common page
		/// and publish fields.
		/// </summary>
		public int Insert(Personality_Host Personality_Host)
		{
			// The first returned cell becomes Personality_Host.id.
			Personality_Host.id = this.Sproc("insert_Personality_Host")
				.Parameter("@website", Personality_Host.website)
				.Parameter("@cms_name", Personality_Host.cms_name)
				.Parameter("@cms_description", Personality_Host.cms_description)
				.Parameter("@keywords", Personality_Host.keywords)
				.Parameter("@display_name_headline", Personality_Host.display_name_headline)
				.Parameter("@first_name", Personality_Host.first_name)
				.Parameter("@last_name", Personality_Host.last_name)
				.Parameter("@sub_title", Personality_Host.sub_title)
				.Parameter("@meta_title", Personality_Host.meta_title)
				.Parameter("@meta_description", Personality_Host.meta_description)
				.Parameter("@friendly_url", Personality_Host.friendly_url)
				.Parameter("@link_headline", Personality_Host.link_headline)
				.Parameter("@teaser", Personality_Host.teaser)
				.Parameter("@hero_image_url", Personality_Host.hero_image_url)
				.Parameter("@thumbnail_image_url", Personality_Host.thumbnail_image_url)
				.Parameter("@cutout_image_url", Personality_Host.cutout_image_url)
				.Parameter("@photo_caption", Personality_Host.photo_caption)
				.Parameter("@personality_type", Personality_Host.personality_type)
				.Parameter("@story", Personality_Host.story)
				.Parameter("@is_active", Personality_Host.is_active)
				.Parameter("@startpublishdate", Personality_Host.startpublishdate)
				.Parameter("@endpublishdate", Personality_Host.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored.
			return Personality_Host.id;
		}

		public int Update(Personality_Host Personality_Host)
		{
			return this.Sproc("update_Personality_Host")
				.Parameter("@id", Personality_Host.id)
				.Parameter("@website", Personality_Host.website)
				.Parameter("@cms_name", Personality_Host.cms_name)
				.Parameter("@cms_description", Personality_Host.cms_description)
				.Parameter("@keywords", Personality_Host.keywords)
				.Parameter("@display_name_headline", Personality_Host.display_name_headline)
				.Parameter("@first_name", Personality_Host.first_name)
				.Parameter("@last_name", Personality_Host.last_name)
				.Parameter("@sub_title", Personality_Host.sub_title)
				.Parameter("@meta_title", Personality_Host.meta_title)
				.Parameter("@meta_description", Personality_Host.meta_description)
				.Parameter("@friendly_url", Personality_Host.friendly_url)
				.Parameter("@link_headline", Personality_Host.link_headline)
				.Parameter("@teaser", Personality_Host.teaser)
				.Parameter("@hero_image_url", Personality_Host.hero_image_url)
				.Parameter("@thumbnail_image_url", Personality_Host.thumbnail_image_url)
				.Parameter("@cutout_image_url", Personality_Host.cutout_image_url)
				.Parameter("@photo_caption", Personality_Host.photo_caption)
				.Parameter("@personality_type", Personality_Host.personality_type)
				.Parameter("@story", Personality_Host.story)
				.Parameter("@is_active", Personality_Host.is_active)
				.Parameter("@startpublishdate", Personality_Host.startpublishdate)
				.Parameter("@endpublishdate", Personality_Host.endpublishdate)
				.Execute();
		}

		#endregion // Personality_Host

		#region Photo
		/// <summary>
		/// Same id routing. Photo also carries orig_id, but only id decides the branch.
		/// </summary>
		public int Save(Photo Photo)
		{
			if (Photo.id > 0)
				return this.Update(Photo);
			else
				return this.Insert(Photo);
		}

		/// <summary>
		/// Sends the image record: the original URL with width and height, then hero, large
		/// thumbnail and in-page crops, each with URL, width, height, x and y, followed by the
		/// promo, small thumbnail and unused URLs and the overlay and gallery flags. The crop
		/// values are sent as stored, with nothing computed here.
		/// </summary>
		public int Insert(Photo Photo)
		{
			// The new id is read from the first result cell and assigned to Photo.id.
			Photo.id = this.Sproc("insert_Photo")
				.Parameter("@website", Photo.website)
				.Parameter("@cms_name", Photo.cms_name)
				.Parameter("@cms_description", Photo.cms_description)
				.Parameter("@keywords", Photo.keywords)
				.Parameter("@display_name_headline", Photo.display_name_headline)
				.Parameter("@sub_title", Photo.sub_title)
				.Parameter("@meta_page_title", Photo.meta_page_title)
				.Parameter("@meta_description", Photo.meta_description)
				.Parameter("@filename", Photo.filename)
				.Parameter("@link_headline", Photo.link_headline)
				.Parameter("@teaser", Photo.teaser)
				.Parameter("@photo_credit", Photo.photo_credit)
				.Parameter("@story", Photo.story)
				.Parameter("@orginal_image_url", Photo.orginal_image_url)
				.Parameter("@orginal_image_url_width", Photo.orginal_image_url_width)
				.Parameter("@orginal_image_url_height", Photo.orginal_image_url_height)
				.Parameter("@hero_image_url", Photo.hero_image_url)
				.Parameter("@hero_image_url_width", Photo.hero_image_url_width)
				.Parameter("@hero_image_url_height", Photo.hero_image_url_height)
				.Parameter("@hero_image_url_x", Photo.hero_image_url_x)
				.Parameter("@hero_image_url_y", Photo.hero_image_url_y)
				.Parameter("@large_thumbnail_image_url", Photo.large_thumbnail_image_url)
				.Parameter("@large_thumbnail_image_url_width", Photo.large_thumbnail_image_url_width)
				.Parameter("@large_thumbnail_image_url_height", Photo.large_thumbnail_image_url_height)
				.Parameter("@large_thumbnail_image_url_x", Photo.large_thumbnail_image_url_x)
				.Parameter("@large_thumbnail_image_url_y", Photo.large_thumbnail_image_url_y)
				.Parameter("@in_page_crop_url", Photo.in_page_crop_url)
				.Parameter("@in_page_crop_url_width", Photo.in_page_crop_url_width)
				.Parameter("@in_page_crop_url_height", Photo.in_page_crop_url_height)
				.Parameter("@in_page_crop_url_x", Photo.in_page_crop_url_x)
				.Parameter("@in_page_crop_url_y", Photo.in_page_crop_url_y)
				.Parameter("@promo_image_url", Photo.promo_image_url)
				.Parameter("@add_overlay", Photo.add_overlay)
				.Parameter("@exclude_from_galleries", Photo.exclude_from_galleries)
				.Parameter("@small_thumbnail_image_url", Photo.small_thumbnail_image_url)
				.Parameter("@unused_image_url", Photo.unused_image_url)
				.Parameter("@orig_id", Photo.orig_id)
				.Parameter("@is_active", Photo.is_active)
				.Parameter("@startpublishdate", Photo.startpublishdate)
				.Parameter("@endpublishdate", Photo.endpublishdate)
				.Parameter("@created_by", Photo.created_by)
				.GetTable().Rows[0][0].ToInt();

			// Returns Photo.id after the assignment.
			return Photo.id;
		}

		public int Update(Photo Photo)
		{
			return this.Sproc("update_Photo")
				.Parameter("@id", Photo.id)
				.Parameter("@website", Photo.website)
				.Parameter("@cms_name", Photo.cms_name)
				.Parameter("@cms_description", Photo.cms_description)
				.Parameter("@keywords", Photo.keywords)
				.Parameter("@display_name_headline", Photo.display_name_headline)
				.Parameter("@sub_title", Photo.sub_title)
				.Parameter("@meta_page_title", Photo.meta_page_title)
				.Parameter("@meta_description", Photo.meta_description)
				.Parameter("@filename", Photo.filename)
				.Parameter("@link_headline", Photo.link_headline)
				.Parameter("@teaser", Photo.teaser)
				.Parameter("@photo_credit", Photo.photo_credit)
				.Parameter("@story", Photo.story)
				.Parameter("@orginal_image_url", Photo.orginal_image_url)
				.Parameter("@orginal_image_url_width", Photo.orginal_image_url_width)
				.Parameter("@orginal_image_url_height", Photo.orginal_image_url_height)
				.Parameter("@hero_image_url", Photo.hero_image_url)
				.Parameter("@hero_image_url_width", Photo.hero_image_url_width)
				.Parameter("@hero_image_url_height", Photo.hero_image_url_height)
				.Parameter("@hero_image_url_x", Photo.hero_image_url_x)
				.Parameter("@hero_image_url_y", Photo.hero_image_url_y)
				.Parameter("@large_thumbnail_image_url", Photo.large_thumbnail_image_url)
				.Parameter("@large_thumbnail_image_url_width", Photo.large_thumbnail_image_url_width)
				.Parameter("@large_thumbnail_image_url_height", Photo.large_thumbnail_image_url_height)
				.Parameter("@large_thumbnail_image_url_x", Photo.large_thumbnail_image_url_x)
				.Parameter("@large_thumbnail_image_url_y", Photo.large_thumbnail_image_url_y)
				.Parameter("@in_page_crop_url", Photo.in_page_crop_url)
				.Parameter("@in_page_crop_url_width", Photo.in_page_crop_url_width)
				.Parameter("@in_page_crop_url_height", Photo.in_page_crop_url_height)
				.Parameter("@in_page_crop_url_x", Photo.in_page_crop_url_x)
				.Parameter("@in_page_crop_url_y", Photo.in_page_crop_url_y)
				.Parameter("@promo_image_url", Photo.promo_image_url)
				.Parameter("@add_overlay", Photo.add_overlay)
				.Parameter("@exclude_from_galleries", Photo.exclude_from_galleries)
				.Parameter("@small_thumbnail_image_url", Photo.small_thumbnail_image_url)
				.Parameter("@unused_image_url", Photo.unused_image_url)
				.Parameter("@orig_id", Photo.orig_id)
				.Parameter("@is_active", Photo.is_active)
				.Parameter("@startpublishdate", Photo.startpublishdate)
				.Parameter("@endpublishdate", Photo.endpublishdate)
				.Parameter("@created_by", Photo.created_by)
				.Execute();
		}

		#endregion // Photo

		#region PodCast
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(PodCast PodCast)
		{
			if (PodCast.id > 0)
				return this.Update(PodCast);
			else
				return this.Insert(PodCast);
		}

		/// <summary>
		/// Sends the episode fields: media_type, media_url, episode_number and show next to hero
		/// and thumbnail images and the page fields.
		/// </summary>
		public int Insert(PodCast PodCast)
		{
			// The returned id becomes PodCast.id.
			PodCast.id = this.Sproc("insert_PodCast")
				.Parameter("@website", PodCast.website)
				.Parameter("@cms_name", PodCast.cms_name)
				.Parameter("@cms_description", PodCast.cms_description)
				.Parameter("@keywords", PodCast.keywords)
				.Parameter("@display_name_headline", PodCast.display_name_headline)
				.Parameter("@meta_page_title", PodCast.meta_page_title)
				.Parameter("@meta_description", PodCast.meta_description)
				.Parameter("@friendly_url", PodCast.friendly_url)
				.Parameter("@link_headline", PodCast.link_headline)
				.Parameter("@teaser", PodCast.teaser)
				.Parameter("@hero_image_url", PodCast.hero_image_url)
				.Parameter("@thumbnail_image_url", PodCast.thumbnail_image_url)
				.Parameter("@media_type", PodCast.media_type)
				.Parameter("@media_url", PodCast.media_url)
				.Parameter("@episode_number", PodCast.episode_number)
				.Parameter("@show", PodCast.show)
				.Parameter("@is_active", PodCast.is_active)
				.Parameter("@startpublishdate", PodCast.startpublishdate)
				.Parameter("@endpublishdate", PodCast.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored.
			return PodCast.id;
		}

		public int Update(PodCast PodCast)
		{
			return this.Sproc("update_PodCast")
				.Parameter("@id", PodCast.id)
				.Parameter("@website", PodCast.website)
				.Parameter("@cms_name", PodCast.cms_name)
				.Parameter("@cms_description", PodCast.cms_description)
				.Parameter("@keywords", PodCast.keywords)
				.Parameter("@display_name_headline", PodCast.display_name_headline)
				.Parameter("@meta_page_title", PodCast.meta_page_title)
				.Parameter("@meta_description", PodCast.meta_description)
				.Parameter("@friendly_url", PodCast.friendly_url)
				.Parameter("@link_headline", PodCast.link_headline)
				.Parameter("@teaser", PodCast.teaser)
				.Parameter("@hero_image_url", PodCast.hero_image_url)
				.Parameter("@thumbnail_image_url", PodCast.thumbnail_image_url)
				.Parameter("@media_type", PodCast.media_type)
				.Parameter("@media_url", PodCast.media_url)
				.Parameter("@episode_number", PodCast.episode_number)
				.Parameter("@show", PodCast.show)
				.Parameter("@is_active", PodCast.is_active)
				.Parameter("@startpublishdate", PodCast.startpublishdate)
				.Parameter("@endpublishdate", PodCast.endpublishdate)
				.Execute();
		}

		#endregion // PodCast

		#region PortalHomePage
		/// <summary>
		/// Same routing as the other home page types.
		/// </summary>
		public int Save(PortalHomePage PortalHomePage)
		{
			if (PortalHomePage.id > 0)
				return this.Update(PortalHomePage);
			else
				return this.Insert(PortalHomePage);
		}

		/// <summary>
		/// Sends the NetworkHomePage field set with ticker_brand_text added between feed_url and
		/// story.
		/// </summary>
		public int Insert(PortalHomePage PortalHomePage)
		{
			// The new id is assigned to PortalHomePage.id.
			PortalHomePage.id = this.Sproc("insert_PortalHomePage")
				.Parameter("@website", PortalHomePage.website)
				.Parameter("@cms_name", PortalHomePage.cms_name)
				.Parameter("@cms_description", PortalHomePage.cms_description)
				.Parameter("@keywords", PortalHomePage.keywords)
				.Parameter("@display_name_headline", PortalHomePage.display_name_headline)
				.Parameter("@template_filename", PortalHomePage.template_filename)
				.Parameter("@sub_title", PortalHomePage.sub_title)
				.Parameter("@meta_title", PortalHomePage.meta_title)
				.Parameter("@meta_description", PortalHomePage.meta_description)
				.Parameter("@friendly_url", PortalHomePage.friendly_url)
				.Parameter("@link_headline", PortalHomePage.link_headline)
				.Parameter("@teaser", PortalHomePage.teaser)
				.Parameter("@listing_type", PortalHomePage.listing_type)
				.Parameter("@listing_order", PortalHomePage.listing_order)
				.Parameter("@listing_layout", PortalHomePage.listing_layout)
				.Parameter("@feed_url", PortalHomePage.feed_url)
				.Parameter("@ticker_brand_text", PortalHomePage.ticker_brand_text)
				.Parameter("@story", PortalHomePage.story)
				.Parameter("@javascript", PortalHomePage.javascript)
				.Parameter("@is_active", PortalHomePage.is_active)
				.Parameter("@startpublishdate", PortalHomePage.startpublishdate)
				.Parameter("@endpublishdate", PortalHomePage.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return PortalHomePage.id;
		}

		public int Update(PortalHomePage PortalHomePage)
		{
			return this.Sproc("update_PortalHomePage")
				.Parameter("@id", PortalHomePage.id)
				.Parameter("@website", PortalHomePage.website)
				.Parameter("@cms_name", PortalHomePage.cms_name)
				.Parameter("@cms_description", PortalHomePage.cms_description)
				.Parameter("@keywords", PortalHomePage.keywords)
				.Parameter("@display_name_headline", PortalHomePage.display_name_headline)
				.Parameter("@template_filename", PortalHomePage.template_filename)
				.Parameter("@sub_title", PortalHomePage.sub_title)
				.Parameter("@meta_title", PortalHomePage.meta_title)
				.Parameter("@meta_description", PortalHomePage.meta_description)
				.Parameter("@friendly_url", PortalHomePage.friendly_url)
				.Parameter("@link_headline", PortalHomePage.link_headline)
				.Parameter("@teaser", PortalHomePage.teaser)
				.Parameter("@listing_type", PortalHomePage.listing_type)
				.Parameter("@listing_order", PortalHomePage.listing_order)
				.Parameter("@listing_layout", PortalHomePage.listing_layout)
				.Parameter("@feed_url", PortalHomePage.feed_url)
				.Parameter("@ticker_brand_text", PortalHomePage.ticker_brand_text)
				.Parameter("@story", PortalHomePage.story)
				.Parameter("@javascript", PortalHomePage.javascript)
				.Parameter("@is_active", PortalHomePage.is_active)
				.Parameter("@startpublishdate", PortalHomePage.startpublishdate)
				.Parameter("@endpublishdate", PortalHomePage.endpublishdate)
				.Execute();
		}

		#endregion // PortalHomePage

		#region PressRelease
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(PressRelease PressRelease)
		{
			if (PressRelease.id > 0)
				return this.Update(PressRelease);
			else
				return this.Insert(PressRelease);
		}

		/// <summary>
		/// Sends the common page fields plus posted_date_, display_posted_date, byline and story.
		/// </summary>
		public int Insert(PressRelease PressRelease)
		{
			// The first cell of the first row becomes PressRelease.id.
			PressRelease.id = this.Sproc("insert_PressRelease")
				.Parameter("@website", PressRelease.website)
				.Parameter("@cms_name", PressRelease.cms_name)
				.Parameter("@cms_description", PressRelease.cms_description)
				.Parameter("@keywords", PressRelease.keywords)
				.Parameter("@display_name_headline", PressRelease.display_name_headline)
				.Parameter("@template_filename", PressRelease.template_filename)
				.Parameter("@sub_title", PressRelease.sub_title)
				.Parameter("@meta_title", PressRelease.meta_title)
				.Parameter("@meta_description", PressRelease.meta_description)
				.Parameter("@friendly_url", PressRelease.friendly_url)
				.Parameter("@link_headline", PressRelease.link_headline)
				.Parameter("@teaser", PressRelease.teaser)
				.Parameter("@posted_date_", PressRelease.posted_date_)
				.Parameter("@display_posted_date", PressRelease.display_posted_date)
				.Parameter("@byline", PressRelease.byline)
				.Parameter("@story", PressRelease.story)
				.Parameter("@is_active", PressRelease.is_active)
				.Parameter("@startpublishdate", PressRelease.startpublishdate)
				.Parameter("@endpublishdate", PressRelease.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now held by the release.
			return PressRelease.id;
		}

		public int Update(PressRelease PressRelease)
		{
			return this.Sproc("update_PressRelease")
				.Parameter("@id", PressRelease.id)
				.Parameter("@website", PressRelease.website)
				.Parameter("@cms_name", PressRelease.cms_name)
				.Parameter("@cms_description", PressRelease.cms_description)
				.Parameter("@keywords", PressRelease.keywords)
				.Parameter("@display_name_headline", PressRelease.display_name_headline)
				.Parameter("@template_filename", PressRelease.template_filename)
				.Parameter("@sub_title", PressRelease.sub_title)
				.Parameter("@meta_title", PressRelease.meta_title)
				.Parameter("@meta_description", PressRelease.meta_description)
				.Parameter("@friendly_url", PressRelease.friendly_url)
				.Parameter("@link_headline", PressRelease.link_headline)
				.Parameter("@teaser", PressRelease.teaser)
				.Parameter("@posted_date_", PressRelease.posted_date_)
				.Parameter("@display_posted_date", PressRelease.display_posted_date)
				.Parameter("@byline", PressRelease.byline)
				.Parameter("@story", PressRelease.story)
				.Parameter("@is_active", PressRelease.is_active)
				.Parameter("@startpublishdate", PressRelease.startpublishdate)
				.Parameter("@endpublishdate", PressRelease.endpublishdate)
				.Execute();
		}

		#endregion // PressRelease

		#region Product
		/// <summary>
		/// Same id rule; a Product with id 0 is inserted.
		/// </summary>
		public int Save(Product Product)
		{
			if (Product.id > 0)
				return this.Update(Product);
			else
				return this.Insert(Product);
		}

		/// <summary>
		/// Sends ten fields: product_name, url, product_identifier and model_number with the cms,
		/// keyword, active and publish fields. It sends no website parameter.
		/// </summary>
		public int Insert(Product Product)
		{
			// The new id is written to Product.id.
			Product.id = this.Sproc("insert_Product")
				.Parameter("@cms_name", Product.cms_name)
				.Parameter("@cms_description", Product.cms_description)
				.Parameter("@keywords", Product.keywords)
				.Parameter("@product_name", Product.product_name)
				.Parameter("@url", Product.url)
				.Parameter("@product_identifier", Product.product_identifier)
				.Parameter("@model_number", Product.model_number)
				.Parameter("@is_active", Product.is_active)
				.Parameter("@startpublishdate", Product.startpublishdate)
				.Parameter("@endpublishdate", Product.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return Product.id;
		}

		public int Update(Product Product)
		{
			return this.Sproc("update_Product")
				.Parameter("@id", Product.id)
				.Parameter("@cms_name", Product.cms_name)
				.Parameter("@cms_description", Product.cms_description)
				.Parameter("@keywords", Product.keywords)
				.Parameter("@product_name", Product.product_name)
				.Parameter("@url", Product.url)
				.Parameter("@product_identifier", Product.product_identifier)
				.Parameter("@model_number", Product.model_number)
				.Parameter("@is_active", Product.is_active)
				.Parameter("@startpublishdate", Product.startpublishdate)
				.Parameter("@endpublishdate", Product.endpublishdate)
				.Execute();
		}

		#endregion // Product

		#region ProgramBlock
		/// <summary>
		/// ProgramBlock keys on upper-case ID, so ID 0 inserts and a positive ID updates.
		/// </summary>
		public int Save(ProgramBlock ProgramBlock)
		{
			if (ProgramBlock.ID > 0)
				return this.Update(ProgramBlock);
			else
				return this.Insert(ProgramBlock);
		}

		public int Insert(ProgramBlock ProgramBlock)
		{
			// The returned id is assigned to ProgramBlock.ID.
			ProgramBlock.ID = this.Sproc("insert_ProgramBlock")
				.Parameter("@website", ProgramBlock.website)
				.Parameter("@Filename", ProgramBlock.Filename)
				.Parameter("@Keywords", ProgramBlock.Keywords)
				.Parameter("@LinkLine", ProgramBlock.LinkLine)
				.Parameter("@CmsDescription", ProgramBlock.CmsDescription)
				.Parameter("@Headline", ProgramBlock.Headline)
				.Parameter("@Title", ProgramBlock.Title)
				.Parameter("@SubTitle", ProgramBlock.SubTitle)
				.Parameter("@Teaser", ProgramBlock.Teaser)
				.Parameter("@DetailHeroImageUrl", ProgramBlock.DetailHeroImageUrl)
				.Parameter("@DetailHeroImageURLCaption", ProgramBlock.DetailHeroImageURLCaption)
				.Parameter("@ListingHeroImageUrl", ProgramBlock.ListingHeroImageUrl)
				.Parameter("@ListingHeroImageUrlCaption", ProgramBlock.ListingHeroImageUrlCaption)
				.Parameter("@FriendlyUrl", ProgramBlock.FriendlyUrl)
				.Parameter("@Story", ProgramBlock.Story)
				.Parameter("@StartDayOfWeek", ProgramBlock.StartDayOfWeek)
				.Parameter("@StartTime", ProgramBlock.StartTime)
				.Parameter("@EndDayOfWeek", ProgramBlock.EndDayOfWeek)
				.Parameter("@EndTime", ProgramBlock.EndTime)
				.Parameter("@IS_Active", ProgramBlock.IS_Active)
				.Parameter("@StartPublishDate", ProgramBlock.StartPublishDate)
				.Parameter("@EndPublishDate", ProgramBlock.EndPublishDate)
				.GetTable().Rows[0][0].ToInt();

			// Returns ProgramBlock.ID as just assigned.
			return ProgramBlock.ID;
		}

		public int Update(ProgramBlock ProgramBlock)
		{
			return this.Sproc("update_ProgramBlock")
				.Parameter("@ID", ProgramBlock.ID)
				.Parameter("@website", ProgramBlock.website)
				.Parameter("@Filename", ProgramBlock.Filename)
				.Parameter("@Keywords", ProgramBlock.Keywords)
				.Parameter("@LinkLine", ProgramBlock.LinkLine)
				.Parameter("@CmsDescription", ProgramBlock.CmsDescription)
				.Parameter("@Headline", ProgramBlock.Headline)
				.Parameter("@Title", ProgramBlock.Title)
				.Parameter("@SubTitle", ProgramBlock.SubTitle)
				.Parameter("@Teaser", ProgramBlock.Teaser)
				.Parameter("@DetailHeroImageUrl", ProgramBlock.DetailHeroImageUrl)
				.Parameter("@DetailHeroImageURLCaption", ProgramBlock.DetailHeroImageURLCaption)
				.Parameter("@ListingHeroImageUrl", ProgramBlock.ListingHeroImageUrl)
				.Parameter("@ListingHeroImageUrlCaption", ProgramBlock.ListingHeroImageUrlCaption)
				.Parameter("@FriendlyUrl", ProgramBlock.FriendlyUrl)
				.Parameter("@Story", ProgramBlock.Story)
				.Parameter("@StartDayOfWeek", ProgramBlock.StartDayOfWeek)
				.Parameter("@StartTime", ProgramBlock.StartTime)
				.Parameter("@EndDayOfWeek", ProgramBlock.EndDayOfWeek)
				.Parameter("@EndTime", ProgramBlock.EndTime)
				.Parameter("@IS_Active", ProgramBlock.IS_Active)
				.Parameter("@StartPublishDate", ProgramBlock.StartPublishDate)
				.Parameter("@EndPublishDate", ProgramBlock.EndPublishDate)
				.Execute();
		}

		#endregion // ProgramBlock

		#region ProgrammingInfo
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(ProgrammingInfo ProgrammingInfo)
		{
			if (ProgrammingInfo.id > 0)
				return this.Update(ProgrammingInfo);
			else
				return this.Insert(ProgrammingInfo);
		}

		/// <summary>
		/// Sends twelve fields: PrimetimeDOW, StartTime and EndTime, and the On_Tonight start and
		/// end times, alongside the common cms, keyword, active and publish fields.
		/// </summary>
		public int Insert(ProgrammingInfo ProgrammingInfo)
		{
			// The first returned cell becomes ProgrammingInfo.id.
			ProgrammingInfo.id = this.Sproc("insert_ProgrammingInfo")
				.Parameter("@website", ProgrammingInfo.website)
				.Parameter("@cms_name", ProgrammingInfo.cms_name)
				.Parameter("@cms_description", ProgrammingInfo.cms_description)
				.Parameter("@keywords", ProgrammingInfo.keywords)
				.Parameter("@PrimetimeDOW", ProgrammingInfo.PrimetimeDOW)
				.Parameter("@StartTime", ProgrammingInfo.StartTime)
				.Parameter("@EndTime", ProgrammingInfo.EndTime)
				.Parameter("@On_Tonight_StartTime", ProgrammingInfo.On_Tonight_StartTime)
				.Parameter("@On_Tonight_EndTime", ProgrammingInfo.On_Tonight_EndTime)
				.Parameter("@is_active", ProgrammingInfo.is_active)
				.Parameter("@startpublishdate", ProgrammingInfo.startpublishdate)
				.Parameter("@endpublishdate", ProgrammingInfo.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored.
			return ProgrammingInfo.id;
		}

		public int Update(ProgrammingInfo ProgrammingInfo)
		{
			return this.Sproc("update_ProgrammingInfo")
				.Parameter("@id", ProgrammingInfo.id)
				.Parameter("@website", ProgrammingInfo.website)
				.Parameter("@cms_name", ProgrammingInfo.cms_name)
				.Parameter("@cms_description", ProgrammingInfo.cms_description)
				.Parameter("@keywords", ProgrammingInfo.keywords)
				.Parameter("@PrimetimeDOW", ProgrammingInfo.PrimetimeDOW)
				.Parameter("@StartTime", ProgrammingInfo.StartTime)
				.Parameter("@EndTime", ProgrammingInfo.EndTime)
				.Parameter("@On_Tonight_StartTime", ProgrammingInfo.On_Tonight_StartTime)
				.Parameter("@On_Tonight_EndTime", ProgrammingInfo.On_Tonight_EndTime)
				.Parameter("@is_active", ProgrammingInfo.is_active)
				.Parameter("@startpublishdate", ProgrammingInfo.startpublishdate)
				.Parameter("@endpublishdate", ProgrammingInfo.endpublishdate)
				.Execute();
		}

		#endregion // ProgrammingInfo

		#region Promo
		/// <summary>
		/// Same routing; Insert gives a new Promo its id from the procedure.
		/// </summary>
		public int Save(Promo Promo)
		{
			if (Promo.id > 0)
				return this.Update(Promo);
			else
				return this.Insert(Promo);
		}

		/// <summary>
		/// Sends the display fields: description, image, two background images, a logo, link text
		/// and target, video_url, time_text, style, color, marker_text, promotype, html and
		/// is_this_a_show. The html value is sent as a parameter like any other field.
		/// </summary>
		public int Insert(Promo Promo)
		{
			// The new id is written to Promo.id.
			Promo.id = this.Sproc("insert_Promo")
				.Parameter("@website", Promo.website)
				.Parameter("@cms_name", Promo.cms_name)
				.Parameter("@cms_description", Promo.cms_description)
				.Parameter("@keywords", Promo.keywords)
				.Parameter("@display_name_headline", Promo.display_name_headline)
				.Parameter("@page_title", Promo.page_title)
				.Parameter("@description", Promo.description)
				.Parameter("@image_url", Promo.image_url)
				.Parameter("@background_image_url", Promo.background_image_url)
				.Parameter("@background_image_url_sm", Promo.background_image_url_sm)
				.Parameter("@logo_image_url", Promo.logo_image_url)
				.Parameter("@link_text", Promo.link_text)
				.Parameter("@url_link_to_item", Promo.url_link_to_item)
				.Parameter("@url_target", Promo.url_target)
				.Parameter("@video_url", Promo.video_url)
				.Parameter("@time_text", Promo.time_text)
				.Parameter("@style", Promo.style)
				.Parameter("@color", Promo.color)
				.Parameter("@marker_text", Promo.marker_text)
				.Parameter("@promotype", Promo.promotype)
				.Parameter("@html", Promo.html)
				.Parameter("@is_this_a_show", Promo.is_this_a_show)
				.Parameter("@is_active", Promo.is_active)
				.Parameter("@startpublishdate", Promo.startpublishdate)
				.Parameter("@endpublishdate", Promo.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Promo.id after the assignment.
			return Promo.id;
		}

		public int Update(Promo Promo)
		{
			return this.Sproc("update_Promo")
				.Parameter("@id", Promo.id)
				.Parameter("@website", Promo.website)
				.Parameter("@cms_name", Promo.cms_name)
				.Parameter("@cms_description", Promo.cms_description)
				.Parameter("@keywords", Promo.keywords)
				.Parameter("@display_name_headline", Promo.display_name_headline)
				.Parameter("@page_title", Promo.page_title)
				.Parameter("@description", Promo.description)
				.Parameter("@image_url", Promo.image_url)
				.Parameter("@background_image_url", Promo.background_image_url)
				.Parameter("@background_image_url_sm", Promo.background_image_url_sm)
				.Parameter("@logo_image_url", Promo.logo_image_url)
				.Parameter("@link_text", Promo.link_text)
				.Parameter("@url_link_to_item", Promo.url_link_to_item)
				.Parameter("@url_target", Promo.url_target)
				.Parameter("@video_url", Promo.video_url)
				.Parameter("@time_text", Promo.time_text)
				.Parameter("@style", Promo.style)
				.Parameter("@color", Promo.color)
				.Parameter("@marker_text", Promo.marker_text)
				.Parameter("@promotype", Promo.promotype)
				.Parameter("@html", Promo.html)
				.Parameter("@is_this_a_show", Promo.is_this_a_show)
				.Parameter("@is_active", Promo.is_active)
				.Parameter("@startpublishdate", Promo.startpublishdate)
				.Parameter("@endpublishdate", Promo.endpublishdate)
				.Execute();
		}

		#endregion // Promo

		#region Region
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(Region Region)
		{
			if (Region.id > 0)
				return this.Update(Region);
			else
				return this.Insert(Region);
		}

		/// <summary>
		/// Sends the shared nine-field shape, the same set Parent_Region sends.
		/// </summary>
		public int Insert(Region Region)
		{
			// The returned first cell becomes Region.id.
			Region.id = this.Sproc("insert_Region")
				.Parameter("@website", Region.website)
				.Parameter("@cms_name", Region.cms_name)
				.Parameter("@cms_description", Region.cms_description)
				.Parameter("@keywords", Region.keywords)
				.Parameter("@display_name_headline", Region.display_name_headline)
				.Parameter("@page_title", Region.page_title)
				.Parameter("@is_active", Region.is_active)
				.Parameter("@startpublishdate", Region.startpublishdate)
				.Parameter("@endpublishdate", Region.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return Region.id;
		}

		public int Update(Region Region)
		{
			return this.Sproc("update_Region")
				.Parameter("@id", Region.id)
				.Parameter("@website", Region.website)
				.Parameter("@cms_name", Region.cms_name)
				.Parameter("@cms_description", Region.cms_description)
				.Parameter("@keywords", Region.keywords)
				.Parameter("@display_name_headline", Region.display_name_headline)
				.Parameter("@page_title", Region.page_title)
				.Parameter("@is_active", Region.is_active)
				.Parameter("@startpublishdate", Region.startpublishdate)
				.Parameter("@endpublishdate", Region.endpublishdate)
				.Execute();
		}

		#endregion // Region

		#region Show
		/// <summary>
		/// Show keys on upper-case ID, so this check reads Show.ID.
		/// </summary>
		public int Save(Show Show)
		{
			if (Show.ID > 0)
				return this.Update(Show);
			else
				return this.Insert(Show);
		}

		/// <summary>
		/// Sends the show record: titles and descriptions, listing and hero images including a
		/// hover image, dvd_thumbnail_image_url, social URLs, Year, Show_Event, ScheduleTitle,
		/// Sort_by_Title, Is_Online_Exclusive, PremiumSeriesId, IS_Active and publish dates.
		/// </summary>
		public int Insert(Show Show)
		{
			// The new id is assigned to Show.ID.
			Show.ID = this.Sproc("insert_Show")
				.Parameter("@website", Show.website)
				.Parameter("@Filename", Show.Filename)
				.Parameter("@Keywords", Show.Keywords)
				.Parameter("@LinkLine", Show.LinkLine)
				.Parameter("@CmsDescription", Show.CmsDescription)
				.Parameter("@MetaDescription", Show.MetaDescription)
				.Parameter("@Title", Show.Title)
				.Parameter("@Teaser", Show.Teaser)
				.Parameter("@Description", Show.Description)
				.Parameter("@DetailHeroImageUrl", Show.DetailHeroImageUrl)
				.Parameter("@ListingHeroImageUrl", Show.ListingHeroImageUrl)
				.Parameter("@ListingImageUrl", Show.ListingImageUrl)
				.Parameter("@ListingImageHoverUrl", Show.ListingImageHoverUrl)
				.Parameter("@dvd_thumbnail_image_url", Show.dvd_thumbnail_image_url)
				.Parameter("@FriendlyUrl", Show.FriendlyUrl)
				.Parameter("@LinkUrl", Show.LinkUrl)
				.Parameter("@FacebookUrl", Show.FacebookUrl)
				.Parameter("@TwitterUrl", Show.TwitterUrl)
				.Parameter("@Year", Show.Year)
				.Parameter("@Show_Event", Show.Show_Event)
				.Parameter("@Javascript", Show.Javascript)
				.Parameter("@ScheduleTitle", Show.ScheduleTitle)
				.Parameter("@Sort_by_Title", Show.Sort_by_Title)
				.Parameter("@Story", Show.Story)
				.Parameter("@Is_Online_Exclusive", Show.Is_Online_Exclusive)
				.Parameter("@IS_Active", Show.IS_Active)
				.Parameter("@PremiumSeriesId", Show.PremiumSeriesId)
				.Parameter("@StartPublishDate", Show.StartPublishDate)
				.Parameter("@EndPublishDate", Show.EndPublishDate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Show.ID as just assigned.
			return Show.ID;
		}

		public int Update(Show Show)
		{
			return this.Sproc("update_Show")
				.Parameter("@ID", Show.ID)
				.Parameter("@website", Show.website)
				.Parameter("@Filename", Show.Filename)
				.Parameter("@Keywords", Show.Keywords)
				.Parameter("@LinkLine", Show.LinkLine)
				.Parameter("@CmsDescription", Show.CmsDescription)
				.Parameter("@MetaDescription", Show.MetaDescription)
				.Parameter("@Title", Show.Title)
				.Parameter("@Teaser", Show.Teaser)
				.Parameter("@Description", Show.Description)
				.Parameter("@DetailHeroImageUrl", Show.DetailHeroImageUrl)
				.Parameter("@ListingHeroImageUrl", Show.ListingHeroImageUrl)
				.Parameter("@ListingImageUrl", Show.ListingImageUrl)
				.Parameter("@ListingImageHoverUrl", Show.ListingImageHoverUrl)
				.Parameter("@dvd_thumbnail_image_url", Show.dvd_thumbnail_image_url)
				.Parameter("@FriendlyUrl", Show.FriendlyUrl)
				.Parameter("@LinkUrl", Show.LinkUrl)
				.Parameter("@FacebookUrl", Show.FacebookUrl)
				.Parameter("@TwitterUrl", Show.TwitterUrl)
				.Parameter("@Year", Show.Year)
				.Parameter("@Show_Event", Show.Show_Event)
				.Parameter("@Javascript", Show.Javascript)
				.Parameter("@ScheduleTitle", Show.ScheduleTitle)
				.Parameter("@Sort_by_Title", Show.Sort_by_Title)
				.Parameter("@Story", Show.Story)
				.Parameter("@Is_Online_Exclusive", Show.Is_Online_Exclusive)
				.Parameter("@IS_Active", Show.IS_Active)
				.Parameter("@PremiumSeriesId", Show.PremiumSeriesId)
				.Parameter("@StartPublishDate", Show.StartPublishDate)
				.Parameter("@EndPublishDate", Show.EndPublishDate)
				.Execute();
		}

		#endregion // Show

		#region Sponsor
		/// <summary>
		/// Sponsor keys on upper-case ID, like Show and ProgramBlock.
		/// </summary>
		public int Save(Sponsor Sponsor)
		{
			if (Sponsor.ID > 0)
				return this.Update(Sponsor);
			else
				return this.Insert(Sponsor);
		}

		public int Insert(Sponsor Sponsor)
		{
			// The returned id becomes Sponsor.ID.
			Sponsor.ID = this.Sproc("insert_Sponsor")
				.Parameter("@Website", Sponsor.Website)
				.Parameter("@Filename", Sponsor.Filename)
				.Parameter("@Keywords", Sponsor.Keywords)
				.Parameter("@LinkLine", Sponsor.LinkLine)
				.Parameter("@CmsDescription", Sponsor.CmsDescription)
				.Parameter("@MetaDescription", Sponsor.MetaDescription)
				.Parameter("@SponsorName", Sponsor.SponsorName)
				.Parameter("@Description", Sponsor.Description)
				.Parameter("@ImageUrl_Large", Sponsor.ImageUrl_Large)
				.Parameter("@ImageUrl_Small", Sponsor.ImageUrl_Small)
				.Parameter("@PhotoCaption", Sponsor.PhotoCaption)
				.Parameter("@FriendlyUrl", Sponsor.FriendlyUrl)
				.Parameter("@LinkUrl", Sponsor.LinkUrl)
				.Parameter("@LinkTarget", Sponsor.LinkTarget)
				.Parameter("@FacebookUrl", Sponsor.FacebookUrl)
				.Parameter("@TwitterUrl", Sponsor.TwitterUrl)
				.Parameter("@Sponsor_Type", Sponsor.Sponsor_Type)
				.Parameter("@IS_Active", Sponsor.IS_Active)
				.Parameter("@StartPublishDate", Sponsor.StartPublishDate)
				.Parameter("@EndPublishDate", Sponsor.EndPublishDate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Sponsor.ID after the assignment.
			return Sponsor.ID;
		}

		public int Update(Sponsor Sponsor)
		{
			return this.Sproc("update_Sponsor")
				.Parameter("@ID", Sponsor.ID)
				.Parameter("@Website", Sponsor.Website)
				.Parameter("@Filename", Sponsor.Filename)
				.Parameter("@Keywords", Sponsor.Keywords)
				.Parameter("@LinkLine", Sponsor.LinkLine)
				.Parameter("@CmsDescription", Sponsor.CmsDescription)
				.Parameter("@MetaDescription", Sponsor.MetaDescription)
				.Parameter("@SponsorName", Sponsor.SponsorName)
				.Parameter("@Description", Sponsor.Description)
				.Parameter("@ImageUrl_Large", Sponsor.ImageUrl_Large)
				.Parameter("@ImageUrl_Small", Sponsor.ImageUrl_Small)
				.Parameter("@PhotoCaption", Sponsor.PhotoCaption)
				.Parameter("@FriendlyUrl", Sponsor.FriendlyUrl)
				.Parameter("@LinkUrl", Sponsor.LinkUrl)
				.Parameter("@LinkTarget", Sponsor.LinkTarget)
				.Parameter("@FacebookUrl", Sponsor.FacebookUrl)
				.Parameter("@TwitterUrl", Sponsor.TwitterUrl)
				.Parameter("@Sponsor_Type", Sponsor.Sponsor_Type)
				.Parameter("@IS_Active", Sponsor.IS_Active)
				.Parameter("@StartPublishDate", Sponsor.StartPublishDate)
				.Parameter("@EndPublishDate", Sponsor.EndPublishDate)
				.Execute();
		}

		#endregion // Sponsor

		#region StateProvince
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(StateProvince StateProvince)
		{
			if (StateProvince.id > 0)
				return this.Update(StateProvince);
			else
				return this.Insert(StateProvince);
		}

		/// <summary>
		/// Sends ten fields: State, Abrreviation and CountryIsoCode with the common fields.
		/// CountryIsoCode is sent as a plain value and is not checked here against saved Country
		/// rows.
		/// </summary>
		public int Insert(StateProvince StateProvince)
		{
			// The new id becomes StateProvince.id.
			StateProvince.id = this.Sproc("insert_StateProvince")
				.Parameter("@website", StateProvince.website)
				.Parameter("@cms_name", StateProvince.cms_name)
				.Parameter("@cms_description", StateProvince.cms_description)
				.Parameter("@keywords", StateProvince.keywords)
				.Parameter("@State", StateProvince.State)
				.Parameter("@Abrreviation", StateProvince.Abrreviation)
				.Parameter("@CountryIsoCode", StateProvince.CountryIsoCode)
				.Parameter("@is_active", StateProvince.is_active)
				.Parameter("@startpublishdate", StateProvince.startpublishdate)
				.Parameter("@endpublishdate", StateProvince.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return StateProvince.id;
		}

		public int Update(StateProvince StateProvince)
		{
			return this.Sproc("update_StateProvince")
				.Parameter("@id", StateProvince.id)
				.Parameter("@website", StateProvince.website)
				.Parameter("@cms_name", StateProvince.cms_name)
				.Parameter("@cms_description", StateProvince.cms_description)
				.Parameter("@keywords", StateProvince.keywords)
				.Parameter("@State", StateProvince.State)
				.Parameter("@Abrreviation", StateProvince.Abrreviation)
				.Parameter("@CountryIsoCode", StateProvince.CountryIsoCode)
				.Parameter("@is_active", StateProvince.is_active)
				.Parameter("@startpublishdate", StateProvince.startpublishdate)
				.Parameter("@endpublishdate", StateProvince.endpublishdate)
				.Execute();
		}

		#endregion // StateProvince

		#region SubGenre
		/// <summary>
		/// Same routing as Genre.
		/// </summary>
		public int Save(SubGenre SubGenre)
		{
			if (SubGenre.id > 0)
				return this.Update(SubGenre);
			else
				return this.Insert(SubGenre);
		}

		/// <summary>
		/// Sends the Genre field set without motv_module_id, fifteen fields in all.
		/// </summary>
		public int Insert(SubGenre SubGenre)
		{
			// The returned first cell becomes SubGenre.id.
			SubGenre.id = this.Sproc("insert_SubGenre")
				.Parameter("@website", SubGenre.website)
				.Parameter("@cms_name", SubGenre.cms_name)
				.Parameter("@cms_description", SubGenre.cms_description)
				.Parameter("@keywords", SubGenre.keywords)
				.Parameter("@display_name_headline", SubGenre.display_name_headline)
				.Parameter("@page_title", SubGenre.page_title)
				.Parameter("@url", SubGenre.url)
				.Parameter("@meta_description", SubGenre.meta_description)
				.Parameter("@poster_image_url", SubGenre.poster_image_url)
				.Parameter("@thumbnail_image_url", SubGenre.thumbnail_image_url)
				.Parameter("@hero_image_url", SubGenre.hero_image_url)
				.Parameter("@link_url", SubGenre.link_url)
				.Parameter("@is_active", SubGenre.is_active)
				.Parameter("@startpublishdate", SubGenre.startpublishdate)
				.Parameter("@endpublishdate", SubGenre.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored.
			return SubGenre.id;
		}

		public int Update(SubGenre SubGenre)
		{
			return this.Sproc("update_SubGenre")
				.Parameter("@id", SubGenre.id)
				.Parameter("@website", SubGenre.website)
				.Parameter("@cms_name", SubGenre.cms_name)
				.Parameter("@cms_description", SubGenre.cms_description)
				.Parameter("@keywords", SubGenre.keywords)
				.Parameter("@display_name_headline", SubGenre.display_name_headline)
				.Parameter("@page_title", SubGenre.page_title)
				.Parameter("@url", SubGenre.url)
				.Parameter("@meta_description", SubGenre.meta_description)
				.Parameter("@poster_image_url", SubGenre.poster_image_url)
				.Parameter("@thumbnail_image_url", SubGenre.thumbnail_image_url)
				.Parameter("@hero_image_url", SubGenre.hero_image_url)
				.Parameter("@link_url", SubGenre.link_url)
				.Parameter("@is_active", SubGenre.is_active)
				.Parameter("@startpublishdate", SubGenre.startpublishdate)
				.Parameter("@endpublishdate", SubGenre.endpublishdate)
				.Execute();
		}

		#endregion // SubGenre

		#region SubGenreTopic
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(SubGenreTopic SubGenreTopic)
		{
			if (SubGenreTopic.id > 0)
				return this.Update(SubGenreTopic);
			else
				return this.Insert(SubGenreTopic);
		}

		/// <summary>
		/// Sends the same fifteen fields as SubGenre to its own procedure.
		/// </summary>
		public int Insert(SubGenreTopic SubGenreTopic)
		{
			// The new id is written to SubGenreTopic.id.
			SubGenreTopic.id = this.Sproc("insert_SubGenreTopic")
				.Parameter("@website", SubGenreTopic.website)
				.Parameter("@cms_name", SubGenreTopic.cms_name)
				.Parameter("@cms_description", SubGenreTopic.cms_description)
				.Parameter("@keywords", SubGenreTopic.keywords)
				.Parameter("@display_name_headline", SubGenreTopic.display_name_headline)
				.Parameter("@page_title", SubGenreTopic.page_title)
				.Parameter("@url", SubGenreTopic.url)
				.Parameter("@meta_description", SubGenreTopic.meta_description)
				.Parameter("@poster_image_url", SubGenreTopic.poster_image_url)
				.Parameter("@thumbnail_image_url", SubGenreTopic.thumbnail_image_url)
				.Parameter("@hero_image_url", SubGenreTopic.hero_image_url)
				.Parameter("@link_url", SubGenreTopic.link_url)
				.Parameter("@is_active", SubGenreTopic.is_active)
				.Parameter("@startpublishdate", SubGenreTopic.startpublishdate)
				.Parameter("@endpublishdate", SubGenreTopic.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return SubGenreTopic.id;
		}

		public int Update(SubGenreTopic SubGenreTopic)
		{
			return this.Sproc("update_SubGenreTopic")
				.Parameter("@id", SubGenreTopic.id)
				.Parameter("@website", SubGenreTopic.website)
				.Parameter("@cms_name", SubGenreTopic.cms_name)
				.Parameter("@cms_description", SubGenreTopic.cms_description)
				.Parameter("@keywords", SubGenreTopic.keywords)
				.Parameter("@display_name_headline", SubGenreTopic.display_name_headline)
				.Parameter("@page_title", SubGenreTopic.page_title)
				.Parameter("@url", SubGenreTopic.url)
				.Parameter("@meta_description", SubGenreTopic.meta_description)
				.Parameter("@poster_image_url", SubGenreTopic.poster_image_url)
				.Parameter("@thumbnail_image_url", SubGenreTopic.thumbnail_image_url)
				.Parameter("@hero_image_url", SubGenreTopic.hero_image_url)
				.Parameter("@link_url", SubGenreTopic.link_url)
				.Parameter("@is_active", SubGenreTopic.is_active)
				.Parameter("@startpublishdate", SubGenreTopic.startpublishdate)
				.Parameter("@endpublishdate", SubGenreTopic.endpublishdate)
				.Execute();
		}

		#endregion // SubGenreTopic

		#region Vendor
		/// <summary>
		/// Same id rule; a Vendor with id 0 is inserted.
		/// </summary>
		public int Save(Vendor Vendor)
		{
			if (Vendor.id > 0)
				return this.Update(Vendor);
			else
				return this.Insert(Vendor);
		}

		/// <summary>
		/// Sends nine fields: vendor_name and vendor_website with the common cms, keyword, active
		/// and publish fields.
		/// </summary>
		public int Insert(Vendor Vendor)
		{
			// The returned id becomes Vendor.id.
			Vendor.id = this.Sproc("insert_Vendor")
				.Parameter("@website", Vendor.website)
				.Parameter("@cms_name", Vendor.cms_name)
				.Parameter("@cms_description", Vendor.cms_description)
				.Parameter("@keywords", Vendor.keywords)
				.Parameter("@vendor_name", Vendor.vendor_name)
				.Parameter("@vendor_website", Vendor.vendor_website)
				.Parameter("@is_active", Vendor.is_active)
				.Parameter("@startpublishdate", Vendor.startpublishdate)
				.Parameter("@endpublishdate", Vendor.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Vendor.id after the assignment.
			return Vendor.id;
		}

		public int Update(Vendor Vendor)
		{
			return this.Sproc("update_Vendor")
				.Parameter("@id", Vendor.id)
				.Parameter("@website", Vendor.website)
				.Parameter("@cms_name", Vendor.cms_name)
				.Parameter("@cms_description", Vendor.cms_description)
				.Parameter("@keywords", Vendor.keywords)
				.Parameter("@vendor_name", Vendor.vendor_name)
				.Parameter("@vendor_website", Vendor.vendor_website)
				.Parameter("@is_active", Vendor.is_active)
				.Parameter("@startpublishdate", Vendor.startpublishdate)
				.Parameter("@endpublishdate", Vendor.endpublishdate)
				.Execute();
		}

		#endregion // Vendor

		#region VideoCategory
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(VideoCategory VideoCategory)
		{
			if (VideoCategory.id > 0)
				return this.Update(VideoCategory);
			else
				return this.Insert(VideoCategory);
		}

		/// <summary>
		/// Sends the shared nine-field shape described at ArticleContentType.
		/// </summary>
		public int Insert(VideoCategory VideoCategory)
		{
			// The new id is written to VideoCategory.id.
			VideoCategory.id = this.Sproc("insert_VideoCategory")
				.Parameter("@website", VideoCategory.website)
				.Parameter("@cms_name", VideoCategory.cms_name)
				.Parameter("@cms_description", VideoCategory.cms_description)
				.Parameter("@keywords", VideoCategory.keywords)
				.Parameter("@display_name_headline", VideoCategory.display_name_headline)
				.Parameter("@page_title", VideoCategory.page_title)
				.Parameter("@is_active", VideoCategory.is_active)
				.Parameter("@startpublishdate", VideoCategory.startpublishdate)
				.Parameter("@endpublishdate", VideoCategory.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return VideoCategory.id;
		}

		public int Update(VideoCategory VideoCategory)
		{
			return this.Sproc("update_VideoCategory")
				.Parameter("@id", VideoCategory.id)
				.Parameter("@website", VideoCategory.website)
				.Parameter("@cms_name", VideoCategory.cms_name)
				.Parameter("@cms_description", VideoCategory.cms_description)
				.Parameter("@keywords", VideoCategory.keywords)
				.Parameter("@display_name_headline", VideoCategory.display_name_headline)
				.Parameter("@page_title", VideoCategory.page_title)
				.Parameter("@is_active", VideoCategory.is_active)
				.Parameter("@startpublishdate", VideoCategory.startpublishdate)
				.Parameter("@endpublishdate", VideoCategory.endpublishdate)
				.Execute();
		}

		#endregion // VideoCategory

		#region Video
		public int Save(Video Video)
		{
			if (Video.id > 0)
				return this.Update(Video);
			else
				return this.Insert(Video);
		}

		/// <summary>
		/// Sends the full video record: page fields, six image URLs, the HLS, HDS and MP4
		/// addresses, show and video_category, season, episode and year, rating and duration,
		/// caption settings, air dates, and the transcode status, message, guid and timestamps,
		/// along with source file details.
		/// </summary>
		public int Insert(Video Video)
		{
			// The id from insert_Video replaces Video.id; an empty result throws at Rows[0] before
			// the assignment.
			Video.id = this.Sproc("insert_Video")
				.Parameter("@website", Video.website)
				.Parameter("@cms_name", Video.cms_name)
				.Parameter("@cms_description", Video.cms_description)
				.Parameter("@keywords", Video.keywords)
				.Parameter("@display_name_headline", Video.display_name_headline)
				.Parameter("@sub_title", Video.sub_title)
				.Parameter("@meta_page_title", Video.meta_page_title)
				.Parameter("@meta_description", Video.meta_description)
				.Parameter("@friendly_url", Video.friendly_url)
				.Parameter("@link_headline", Video.link_headline)
				.Parameter("@promo_headline", Video.promo_headline)
				.Parameter("@teaser", Video.teaser)
				.Parameter("@story", Video.story)
				.Parameter("@hero_image_url", Video.hero_image_url)
				.Parameter("@thumbnail_image_url", Video.thumbnail_image_url)
				.Parameter("@large_thumbnail_image_url", Video.large_thumbnail_image_url)
				.Parameter("@small_thumbnail_image_url", Video.small_thumbnail_image_url)
				.Parameter("@alt1_thumbnail_image_url", Video.alt1_thumbnail_image_url)
				.Parameter("@alt2_thumbnail_image_url", Video.alt2_thumbnail_image_url)
				.Parameter("@source_file_name", Video.source_file_name)
				.Parameter("@hls_url_apple", Video.hls_url_apple)
				.Parameter("@hds_url_flash", Video.hds_url_flash)
				.Parameter("@mp4_url_no_flash", Video.mp4_url_no_flash)
				.Parameter("@show", Video.show)
				.Parameter("@video_category", Video.video_category)
				.Parameter("@season_number", Video.season_number)
				.Parameter("@episode_number", Video.episode_number)
				.Parameter("@episode_year", Video.episode_year)
				.Parameter("@akamai_callback_id_", Video.akamai_callback_id_)
				.Parameter("@rating", Video.rating)
				.Parameter("@duration_", Video.duration_)
				.Parameter("@enable_closed_captioning_", Video.enable_closed_captioning_)
				.Parameter("@closed_captioning_url", Video.closed_captioning_url)
				.Parameter("@first_air_date", Video.first_air_date)
				.Parameter("@last_air_date", Video.last_air_date)
				.Parameter("@last_run_1st_season", Video.last_run_1st_season)
				.Parameter("@definition", Video.definition)
				.Parameter("@javascript", Video.javascript)
				.Parameter("@transcode_status", Video.transcode_status)
				.Parameter("@transcode_message", Video.transcode_message)
				.Parameter("@transcode_guid", Video.transcode_guid)
				.Parameter("@identified_time", Video.identified_time)
				.Parameter("@transcoded_time", Video.transcoded_time)
				.Parameter("@errored_time", Video.errored_time)
				.Parameter("@source_filename", Video.source_filename)
				.Parameter("@source_file_size", Video.source_file_size)
				.Parameter("@is_active", Video.is_active)
				.Parameter("@startpublishdate", Video.startpublishdate)
				.Parameter("@endpublishdate", Video.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Video.id after the assignment.
			return Video.id;
		}

		public int Update(Video Video)
		{
			return this.Sproc("update_Video")
				.Parameter("@id", Video.id)
				.Parameter("@website", Video.website)
				.Parameter("@cms_name", Video.cms_name)
				.Parameter("@cms_description", Video.cms_description)
				.Parameter("@keywords", Video.keywords)
				.Parameter("@display_name_headline", Video.display_name_headline)
				.Parameter("@sub_title", Video.sub_title)
				.Parameter("@meta_page_title", Video.meta_page_title)
				.Parameter("@meta_description", Video.meta_description)
				.Parameter("@friendly_url", Video.friendly_url)
				.Parameter("@link_headline", Video.link_headline)
				.Parameter("@promo_headline", Video.promo_headline)
				.Parameter("@teaser", Video.teaser)
				.Parameter("@story", Video.story)
				.Parameter("@hero_image_url", Video.hero_image_url)
				.Parameter("@thumbnail_image_url", Video.thumbnail_image_url)
				.Parameter("@large_thumbnail_image_url", Video.large_thumbnail_image_url)
				.Parameter("@small_thumbnail_image_url", Video.small_thumbnail_image_url)
				.Parameter("@alt1_thumbnail_image_url", Video.alt1_thumbnail_image_url)
				.Parameter("@alt2_thumbnail_image_url", Video.alt2_thumbnail_image_url)
				.Parameter("@source_file_name", Video.source_file_name)
				.Parameter("@hls_url_apple", Video.hls_url_apple)
				.Parameter("@hds_url_flash", Video.hds_url_flash)
				.Parameter("@mp4_url_no_flash", Video.mp4_url_no_flash)
				.Parameter("@show", Video.show)
				.Parameter("@video_category", Video.video_category)
				.Parameter("@season_number", Video.season_number)
				.Parameter("@episode_number", Video.episode_number)
				.Parameter("@episode_year", Video.episode_year)
				.Parameter("@akamai_callback_id_", Video.akamai_callback_id_)
				.Parameter("@rating", Video.rating)
				.Parameter("@duration_", Video.duration_)
				.Parameter("@enable_closed_captioning_", Video.enable_closed_captioning_)
				.Parameter("@closed_captioning_url", Video.closed_captioning_url)
				.Parameter("@first_air_date", Video.first_air_date)
				.Parameter("@last_air_date", Video.last_air_date)
				.Parameter("@last_run_1st_season", Video.last_run_1st_season)
				.Parameter("@definition", Video.definition)
				.Parameter("@javascript", Video.javascript)
				.Parameter("@transcode_status", Video.transcode_status)
				.Parameter("@transcode_message", Video.transcode_message)
				.Parameter("@transcode_guid", Video.transcode_guid)
				.Parameter("@identified_time", Video.identified_time)
				.Parameter("@transcoded_time", Video.transcoded_time)
				.Parameter("@errored_time", Video.errored_time)
				.Parameter("@source_filename", Video.source_filename)
				.Parameter("@source_file_size", Video.source_file_size)
				.Parameter("@is_active", Video.is_active)
				.Parameter("@startpublishdate", Video.startpublishdate)
				.Parameter("@endpublishdate", Video.endpublishdate)
				.Execute();
		}

		#endregion // Video

		#region VideoPlayer
		/// <summary>
		/// Positive id updates and anything else inserts.
		/// </summary>
		public int Save(VideoPlayer VideoPlayer)
		{
			if (VideoPlayer.id > 0)
				return this.Update(VideoPlayer);
			else
				return this.Insert(VideoPlayer);
		}

		/// <summary>
		/// Sends the player settings: directory URL, width and height, a set of enable flags for
		/// autoplay, captions, token auth, analytics and each control button, the matching config
		/// values, and player_type.
		/// </summary>
		public int Insert(VideoPlayer VideoPlayer)
		{
			// The returned first cell becomes VideoPlayer.id.
			VideoPlayer.id = this.Sproc("insert_VideoPlayer")
				.Parameter("@website", VideoPlayer.website)
				.Parameter("@cms_name", VideoPlayer.cms_name)
				.Parameter("@cms_description", VideoPlayer.cms_description)
				.Parameter("@keywords", VideoPlayer.keywords)
				.Parameter("@display_name_headline", VideoPlayer.display_name_headline)
				.Parameter("@page_title", VideoPlayer.page_title)
				.Parameter("@player_directory_url", VideoPlayer.player_directory_url)
				.Parameter("@width", VideoPlayer.width)
				.Parameter("@height", VideoPlayer.height)
				.Parameter("@enable_autoplay", VideoPlayer.enable_autoplay)
				.Parameter("@enable_closed_captioning", VideoPlayer.enable_closed_captioning)
				.Parameter("@closed_captioning_directory_url", VideoPlayer.closed_captioning_directory_url)
				.Parameter("@enable_token_auth", VideoPlayer.enable_token_auth)
				.Parameter("@enable_google_analytics", VideoPlayer.enable_google_analytics)
				.Parameter("@google_account", VideoPlayer.google_account)
				.Parameter("@enable_akamai_analytics", VideoPlayer.enable_akamai_analytics)
				.Parameter("@akamai_analytics_beacon_url", VideoPlayer.akamai_analytics_beacon_url)
				.Parameter("@enable_nielsen", VideoPlayer.enable_nielsen)
				.Parameter("@nielsen_config", VideoPlayer.nielsen_config)
				.Parameter("@enable_comscore", VideoPlayer.enable_comscore)
				.Parameter("@comscore_config", VideoPlayer.comscore_config)
				.Parameter("@enable_replay_button", VideoPlayer.enable_replay_button)
				.Parameter("@enable_playlist_button", VideoPlayer.enable_playlist_button)
				.Parameter("@enable_share_button", VideoPlayer.enable_share_button)
				.Parameter("@enable_stats_button", VideoPlayer.enable_stats_button)
				.Parameter("@enable_go_live_button", VideoPlayer.enable_go_live_button)
				.Parameter("@enable_fullscreen_button", VideoPlayer.enable_fullscreen_button)
				.Parameter("@enable_chromecast_button", VideoPlayer.enable_chromecast_button)
				.Parameter("@player_type", VideoPlayer.player_type)
				.Parameter("@is_active", VideoPlayer.is_active)
				.Parameter("@startpublishdate", VideoPlayer.startpublishdate)
				.Parameter("@endpublishdate", VideoPlayer.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the id now stored.
			return VideoPlayer.id;
		}

		public int Update(VideoPlayer VideoPlayer)
		{
			return this.Sproc("update_VideoPlayer")
				.Parameter("@id", VideoPlayer.id)
				.Parameter("@website", VideoPlayer.website)
				.Parameter("@cms_name", VideoPlayer.cms_name)
				.Parameter("@cms_description", VideoPlayer.cms_description)
				.Parameter("@keywords", VideoPlayer.keywords)
				.Parameter("@display_name_headline", VideoPlayer.display_name_headline)
				.Parameter("@page_title", VideoPlayer.page_title)
				.Parameter("@player_directory_url", VideoPlayer.player_directory_url)
				.Parameter("@width", VideoPlayer.width)
				.Parameter("@height", VideoPlayer.height)
				.Parameter("@enable_autoplay", VideoPlayer.enable_autoplay)
				.Parameter("@enable_closed_captioning", VideoPlayer.enable_closed_captioning)
				.Parameter("@closed_captioning_directory_url", VideoPlayer.closed_captioning_directory_url)
				.Parameter("@enable_token_auth", VideoPlayer.enable_token_auth)
				.Parameter("@enable_google_analytics", VideoPlayer.enable_google_analytics)
				.Parameter("@google_account", VideoPlayer.google_account)
				.Parameter("@enable_akamai_analytics", VideoPlayer.enable_akamai_analytics)
				.Parameter("@akamai_analytics_beacon_url", VideoPlayer.akamai_analytics_beacon_url)
				.Parameter("@enable_nielsen", VideoPlayer.enable_nielsen)
				.Parameter("@nielsen_config", VideoPlayer.nielsen_config)
				.Parameter("@enable_comscore", VideoPlayer.enable_comscore)
				.Parameter("@comscore_config", VideoPlayer.comscore_config)
				.Parameter("@enable_replay_button", VideoPlayer.enable_replay_button)
				.Parameter("@enable_playlist_button", VideoPlayer.enable_playlist_button)
				.Parameter("@enable_share_button", VideoPlayer.enable_share_button)
				.Parameter("@enable_stats_button", VideoPlayer.enable_stats_button)
				.Parameter("@enable_go_live_button", VideoPlayer.enable_go_live_button)
				.Parameter("@enable_fullscreen_button", VideoPlayer.enable_fullscreen_button)
				.Parameter("@enable_chromecast_button", VideoPlayer.enable_chromecast_button)
				.Parameter("@player_type", VideoPlayer.player_type)
				.Parameter("@is_active", VideoPlayer.is_active)
				.Parameter("@startpublishdate", VideoPlayer.startpublishdate)
				.Parameter("@endpublishdate", VideoPlayer.endpublishdate)
				.Execute();
		}

		#endregion // VideoPlayer

		#region Website
		/// <summary>
		/// Same id rule; a Website with id 0 is inserted.
		/// </summary>
		public int Save(Website Website)
		{
			if (Website.id > 0)
				return this.Update(Website);
			else
				return this.Insert(Website);
		}

		public int Insert(Website Website)
		{
			// The new id is written to Website.id, the same number the other types send as their
			// website value.
			Website.id = this.Sproc("insert_Website")
				.Parameter("@cms_name", Website.cms_name)
				.Parameter("@cms_description", Website.cms_description)
				.Parameter("@keywords", Website.keywords)
				.Parameter("@display_name_headline", Website.display_name_headline)
				.Parameter("@page_title", Website.page_title)
				.Parameter("@website_type", Website.website_type)
				.Parameter("@google_ua", Website.google_ua)
				.Parameter("@google_tag_manager_", Website.google_tag_manager_)
				.Parameter("@google_ga4_account", Website.google_ga4_account)
				.Parameter("@google_optimize", Website.google_optimize)
				.Parameter("@google_stream", Website.google_stream)
				.Parameter("@akamai_media_anlaytics_beacon", Website.akamai_media_anlaytics_beacon)
				.Parameter("@meta_description", Website.meta_description)
				.Parameter("@meta_copyright", Website.meta_copyright)
				.Parameter("@meta_keywords", Website.meta_keywords)
				.Parameter("@meta_author", Website.meta_author)
				.Parameter("@meta_charset", Website.meta_charset)
				.Parameter("@k2_key", Website.k2_key)
				.Parameter("@settings_key", Website.settings_key)
				.Parameter("@api_token", Website.api_token)
				.Parameter("@url", Website.url)
				.Parameter("@FacebookAppID", Website.FacebookAppID)
				.Parameter("@FacebookJavascript", Website.FacebookJavascript)
				.Parameter("@FooterJavascript", Website.FooterJavascript)
				.Parameter("@css_filepath", Website.css_filepath)
				.Parameter("@js_filepath", Website.js_filepath)
				.Parameter("@img_filepath", Website.img_filepath)
				.Parameter("@photo_base_url", Website.photo_base_url)
				.Parameter("@photopack_cdn_base_url", Website.photopack_cdn_base_url)
				.Parameter("@photopack_fully_qualified_base_url", Website.photopack_fully_qualified_base_url)
				.Parameter("@wordpress_reference", Website.wordpress_reference)
				.Parameter("@master_file", Website.master_file)
				.Parameter("@schedule_rssfeed_url", Website.schedule_rssfeed_url)
				.Parameter("@yearly_subscription_amount", Website.yearly_subscription_amount)
				.Parameter("@is_active", Website.is_active)
				.Parameter("@startpublishdate", Website.startpublishdate)
				.Parameter("@endpublishdate", Website.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns the stored id.
			return Website.id;
		}

		public int Update(Website Website)
		{
			return this.Sproc("update_Website")
				.Parameter("@id", Website.id)
				.Parameter("@cms_name", Website.cms_name)
				.Parameter("@cms_description", Website.cms_description)
				.Parameter("@keywords", Website.keywords)
				.Parameter("@display_name_headline", Website.display_name_headline)
				.Parameter("@page_title", Website.page_title)
				.Parameter("@website_type", Website.website_type)
				.Parameter("@google_ua", Website.google_ua)
				.Parameter("@google_tag_manager_", Website.google_tag_manager_)
				.Parameter("@google_ga4_account", Website.google_ga4_account)
				.Parameter("@google_optimize", Website.google_optimize)
				.Parameter("@google_stream", Website.google_stream)
				.Parameter("@akamai_media_anlaytics_beacon", Website.akamai_media_anlaytics_beacon)
				.Parameter("@meta_description", Website.meta_description)
				.Parameter("@meta_copyright", Website.meta_copyright)
				.Parameter("@meta_keywords", Website.meta_keywords)
				.Parameter("@meta_author", Website.meta_author)
				.Parameter("@meta_charset", Website.meta_charset)
				.Parameter("@k2_key", Website.k2_key)
				.Parameter("@settings_key", Website.settings_key)
				.Parameter("@api_token", Website.api_token)
				.Parameter("@url", Website.url)
				.Parameter("@FacebookAppID", Website.FacebookAppID)
				.Parameter("@FacebookJavascript", Website.FacebookJavascript)
				.Parameter("@FooterJavascript", Website.FooterJavascript)
				.Parameter("@css_filepath", Website.css_filepath)
				.Parameter("@js_filepath", Website.js_filepath)
				.Parameter("@img_filepath", Website.img_filepath)
				.Parameter("@photo_base_url", Website.photo_base_url)
				.Parameter("@photopack_cdn_base_url", Website.photopack_cdn_base_url)
				.Parameter("@photopack_fully_qualified_base_url", Website.photopack_fully_qualified_base_url)
				.Parameter("@wordpress_reference", Website.wordpress_reference)
				.Parameter("@master_file", Website.master_file)
				.Parameter("@schedule_rssfeed_url", Website.schedule_rssfeed_url)
				.Parameter("@yearly_subscription_amount", Website.yearly_subscription_amount)
				.Parameter("@is_active", Website.is_active)
				.Parameter("@startpublishdate", Website.startpublishdate)
				.Parameter("@endpublishdate", Website.endpublishdate)
				.Execute();
		}

		#endregion // Website

		#region Wiki
		/// <summary>
		/// Positive id updates; 0 or below inserts.
		/// </summary>
		public int Save(Wiki Wiki)
		{
			if (Wiki.id > 0)
				return this.Update(Wiki);
			else
				return this.Insert(Wiki);
		}

		/// <summary>
		/// Sends thirteen fields: page_title, sub_title, meta_description, url and story, with the
		/// common cms, keyword, headline, active and publish fields.
		/// </summary>
		public int Insert(Wiki Wiki)
		{
			// The first returned cell becomes Wiki.id.
			Wiki.id = this.Sproc("insert_Wiki")
				.Parameter("@website", Wiki.website)
				.Parameter("@cms_name", Wiki.cms_name)
				.Parameter("@cms_description", Wiki.cms_description)
				.Parameter("@keywords", Wiki.keywords)
				.Parameter("@display_name_headline", Wiki.display_name_headline)
				.Parameter("@page_title", Wiki.page_title)
				.Parameter("@sub_title", Wiki.sub_title)
				.Parameter("@meta_description", Wiki.meta_description)
				.Parameter("@url", Wiki.url)
				.Parameter("@story", Wiki.story)
				.Parameter("@is_active", Wiki.is_active)
				.Parameter("@startpublishdate", Wiki.startpublishdate)
				.Parameter("@endpublishdate", Wiki.endpublishdate)
				.GetTable().Rows[0][0].ToInt();

			// Returns Wiki.id after the assignment.
			return Wiki.id;
		}

		public int Update(Wiki Wiki)
		{
			return this.Sproc("update_Wiki")
				.Parameter("@id", Wiki.id)
				.Parameter("@website", Wiki.website)
				.Parameter("@cms_name", Wiki.cms_name)
				.Parameter("@cms_description", Wiki.cms_description)
				.Parameter("@keywords", Wiki.keywords)
				.Parameter("@display_name_headline", Wiki.display_name_headline)
				.Parameter("@page_title", Wiki.page_title)
				.Parameter("@sub_title", Wiki.sub_title)
				.Parameter("@meta_description", Wiki.meta_description)
				.Parameter("@url", Wiki.url)
				.Parameter("@story", Wiki.story)
				.Parameter("@is_active", Wiki.is_active)
				.Parameter("@startpublishdate", Wiki.startpublishdate)
				.Parameter("@endpublishdate", Wiki.endpublishdate)
				.Execute();
		}

		#endregion // Wiki

	}
}
