/*
 * Loads content-management data from SQL Server into public arrays and lists on a Compass
 * instance, and writes callback, access, derivative, video import and user-log rows back through
 * stored procedures. Each method opens its own connection from the ConnectionString app setting,
 * runs one stored procedure, and copies result columns by position or by name into fixed-size
 * arrays of structs or into class lists. Most loads also set a count field, and callers read that
 * many leading slots. Because every load of a kind writes into the same array on the object, a
 * caller reads one result before starting the next load of that kind. The write methods send an
 * object's fields as numbered @t parameters, and the getters either return a new list or append to
 * an instance list. Error handling differs by method: some loads swallow or log exceptions inside
 * try/finally, while the others let any exception reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Net.Mail;
using System.Xml.XPath;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
namespace Elsavel
{
    /// <summary>
    /// The class keeps no state beyond the public arrays, lists and counters declared below, and
    /// its constructor and finalizer have empty bodies. A new instance therefore starts with every
    /// struct slot at its default: 0 for numbers, null for strings and DateTime.MinValue for dates.
    /// Every list starts empty, and the counters that begin at -1 mark loads that have not yet run.
    /// The usage pattern is to create an instance, call one load or write method, and then read the
    /// field that method fills.
    /// </summary>
    public class Compass
    {
        public string test;

        // compass db structs

        public DB_Compass_Users[] db_compass_users = new DB_Compass_Users[1000];
        /// <summary>
        /// Nothing here assigns this count, so it remains 0.
        /// </summary>
        public int db_compass_users_count = 0;
        /// <summary>
        /// One row returned by wsp_get_compass_users. get_compass_users copies columns 0 to 4 into
        /// id, firstname, lastname, userid and password, in that order, and does not assign active,
        /// phone, email or company. Those four keep whatever the slot already held, which is the
        /// default on a fresh instance or a value some caller set by hand. The mapping is purely
        /// positional, so if the procedure changes its column order, values land in the wrong
        /// fields without any error as long as the types still convert.
        /// </summary>
        public struct DB_Compass_Users
        {
            public int id;
            public string firstname;
            public string lastname;
            public int active;
            public string phone;
            public string email;
            public string password;
            public string company;
            public string userid;
        }

        /// <summary>
        /// Indexed by each row's pagedata value, not by arrival order. A row with pagedata 103 is
        /// stored at index 103, so a lookup by pagedata indexes straight into the array with no
        /// search. An index that no row maps to keeps its defaults: id 0, sequence 0, and null type
        /// and grouping. A null type is therefore how a caller can tell an unused index from a
        /// loaded one.
        /// </summary>
        public DB_Compass_Application_Types[] db_compass_application_types = new DB_Compass_Application_Types[1000];
        /// <summary>
        /// Get_Compass_Application_Types does not write this count, so it says nothing about how
        /// many entries were loaded. Rows are placed by pagedata value, so there is no contiguous
        /// range from 0 to a count to scan. Callers either index by a known pagedata or walk the
        /// whole array and skip slots whose type is still null.
        /// </summary>
        public int db_compass_application_types_count = 0;
        /// <summary>
        /// Row shape of SP_get_typesgrouping_all: id, sequence, pagedata, type and grouping come
        /// from columns 0 to 4. Each row's five values are stored twice, once in
        /// db_compass_application_types at index pagedata and once in db_compass_application_menu
        /// at index sequence. For any row loaded in the same call, the two arrays therefore carry
        /// identical data under different indexes.
        /// </summary>
        public struct DB_Compass_Application_Types : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            public int sequence;
            /// <summary>
            /// pagedata is both a stored field and the slot index in db_compass_application_types.
            /// For every slot a row has reached, db_compass_application_types[n].pagedata equals n.
            /// A slot no row has reached keeps pagedata 0, which matches its index only at slot 0.
            /// </summary>
            public int pagedata;
            /// <summary>
            /// type and grouping are text columns 3 and 4, read with Convert.ToString. A NULL in
            /// either arrives as an empty string, not null, so an empty type can belong to a loaded
            /// row while null marks a slot that was never written.
            /// </summary>
            public string type;
            public string grouping;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the same rows as db_compass_application_types, placed by sequence instead of
        /// pagedata. A row with sequence 3 lands in slot 3, so walking this array from 0 upward
        /// visits loaded entries in ascending sequence and steps over gaps that still hold
        /// defaults. No count field describes either array, so a walk has to cover all 1000 slots.
        /// </summary>
        public DB_Compass_Application_Menu[] db_compass_application_menu = new DB_Compass_Application_Menu[1000];
        public int db_compass_application_menu_count = 0;
        /// <summary>
        /// Mirrors DB_Compass_Application_Types field for field and is filled in the same loop from
        /// the same reader row. A change to one struct's layout needs the matching change here, or
        /// the two arrays stop carrying the same values for a row.
        /// </summary>
        public struct DB_Compass_Application_Menu : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            public int sequence;
            public int pagedata;
            public string type;
            public string grouping;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Filled from slot 0 upward, one slot per row, by Get_Compass_Auth_Info_Types. The
        /// method's mode and id arguments are passed to the procedure, which decides which rows
        /// come back. db_compass_auth_info_types_count gives how many leading slots belong to the
        /// latest successful call.
        /// </summary>
        public DB_Compass_Auth_Info_Types[] db_compass_auth_info_types = new DB_Compass_Auth_Info_Types[1000];
        /// <summary>
        /// Assigned only after the loop ends. A load that throws partway keeps the count from the
        /// previous successful call, while slots before the failing row already hold new data.
        /// Example: an earlier load left the count at 5, and a new load writes slots 0 and 1 and
        /// then throws on its third row. The count still reads 5, slots 0 and 1 hold new rows, slot
        /// 2 is new up to the failing column, and slots 3 and 4 are old.
        /// </summary>
        public int db_compass_auth_info_types_count = 0;
        /// <summary>
        /// Row shape of wSP_get_compass_auth_info_types, read by position. The five header fields
        /// come from columns 0 to 4, url and template from 5 and 6, data1 to data5 from 7 to 11,
        /// int1 to int5 from 12 to 16, the five permissions fields from 17 to 21, and transdate
        /// from 22, for 23 columns in all. A procedure returning fewer columns makes GetValue throw
        /// on the first row.
        /// </summary>
        public struct DB_Compass_Auth_Info_Types : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            public int sequence;
            public int pagedata;
            public string type;
            public string grouping;
            public string url;
            public string template;
            public string data1;
            public string data2;
            public string data3;
            public string data4;
            public string data5;
            public int int1;
            public int int2;
            public int int3;
            public int int4;
            public int int5;
            public int permissions_id;
            public int permissions_userid;
            public int permissions_pagedata;
            public int permissions_candelete;
            public int permissions_canadd;
            /// <summary>
            /// Both info loaders fill this with Convert.ToDateTime, which throws on a NULL column.
            /// Neither loader catches exceptions, so a NULL transdate on any row ends that load and
            /// skips its count assignment.
            /// </summary>
            public DateTime transdate;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        public DB_Compass_Info_Types[] db_compass_info_types = new DB_Compass_Info_Types[1000];
        /// <summary>
        /// Assigned after the last row of Get_Compass_Info_Types, under the same rule as the auth
        /// count. A throw anywhere in the loop leaves the value from the previous successful call.
        /// </summary>
        public int db_compass_info_types_count = 0;
        /// <summary>
        /// Same 23-column layout as DB_Compass_Auth_Info_Types, read from
        /// wSP_get_compass_info_types. The two loaders differ only in how they convert. The info
        /// loader routes int1 to int5 and the five permissions fields through Helper.getIntOrZero
        /// on each column's string form. The auth loader converts those same columns directly with
        /// Convert.ToInt32.
        /// </summary>
        public struct DB_Compass_Info_Types : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            public int sequence;
            public int pagedata;
            public string type;
            public string grouping;
            public string url;
            public string template;
            public string data1;
            public string data2;
            public string data3;
            public string data4;
            public string data5;
            public int int1;
            public int int2;
            public int int3;
            public int int4;
            public int int5;
            public int permissions_id;
            public int permissions_userid;
            public int permissions_pagedata;
            public int permissions_candelete;
            public int permissions_canadd;
            public DateTime transdate;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// get_dbeditdata fills slots from 0 upward, one per row, in the order the procedure
        /// returns them. It matches columns by name, so a field whose column is absent from the
        /// result is not written and keeps whatever an earlier call left in that slot. Slots are
        /// never cleared between calls.
        /// </summary>
        public DB_Edit_Data[] db_edit_data = new DB_Edit_Data[1000];
        public int db_edit_data_count = 0;
        /// <summary>
        /// Editor field description returned by sp_get_info_category. Columns map to fields by
        /// exact, case-sensitive name. Application_Field_Name goes to application_field_name,
        /// Unique_Name to unique_name, EditType to edittype, NumberRows to num_rows, NumberColumns
        /// to num_cols, FormType to form_type, ColSpanTitle to col_span_title, EditField to
        /// edit_fields and convertreturns to convert_returns. Each integer field takes a direct
        /// (int) cast of the column value.
        /// </summary>
        public struct DB_Edit_Data : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            public int type;
            public int grouping;
            public string title;
            public string data;
            public string application_field_name;
            public string graphic;
            public string unique_name;
            public string edittype;
            /// <summary>
            /// num_rows and num_cols come from the NumberRows and NumberColumns columns. A slot
            /// whose row lacked those columns shows 0 on a fresh instance, or the numbers from an
            /// earlier call that did have them.
            /// </summary>
            public int num_rows;
            public int num_cols;
            public int form_type;
            public int col_span_title;
            public int col_span_data;
            public int edit_fields;
            public int convert_returns;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }


        /// <summary>
        /// Shared by get_related_content, get_related_content_sorted and
        /// get_related_content_byRelatedID. Each writes from slot 0 and sets
        /// db_related_story_count, so whichever of the three ran last on this object decides what
        /// the leading slots and the count describe.
        /// </summary>
        public DB_Related_Story_Info[] db_related_story_info = new DB_Related_Story_Info[500];
        /// <summary>
        /// -1 marks that no related-content load has completed. Each load replaces it with the row
        /// count, clamped at 499.
        /// </summary>
        public int db_related_story_count = -1;
        /// <summary>
        /// Row shape of the three related-story procedures. Every field is read by fixed position,
        /// from column 0 to column 86, so all three procedures must return the same columns in the
        /// same order. A column inserted in the middle of one of them shifts every later value into
        /// the wrong field with no error, as long as the types still convert.
        /// </summary>
        public struct DB_Related_Story_Info : IFormattable, System.Collections.IEnumerable
        {
            //sp_get_related_story_data
            public int id;
            public string title;
            public string filename;
            /// <summary>
            /// locked and lockedby are read from columns 85 and 86 and stored as text through
            /// Convert.ToString. A numeric locked value of 1 reads back as the string "1", and a
            /// NULL reads back as an empty string, never null.
            /// </summary>
            public string locked;
            public string lockedby;

            /// <summary>
            /// The rc fields come from columns 0 and 2 to 5, ahead of the story columns. The story
            /// columns read from 6 to 25 sit six places after their positions in the story layout.
            /// For example, id is at 6 here and 0 there, headline at 10 and 4, and photourl2 at 25
            /// and 19. rcsequence is stored as given, and the loaders do not reorder by it.
            /// </summary>
            public int rcid;
            public int rccontenttype;
            public int rccontentid;
            public int rcrelatedid;
            public int rcsequence;

            /// <summary>
            /// linkline, headline and byline come from columns 9, 10 and 11. Like the other text
            /// fields here they are never null after a load, because Convert.ToString maps NULL to
            /// an empty string.
            /// </summary>
            public string linkline;
            public string columnistphoto;
            public string headline;
            public string byline;
            public string photocaption;
            public string smallsubhead;
            public string photocaption1;
            public string photourl;
            public string largesubhead;
            public int category;
            public string photourl1;
            public string photourl2;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        public DB_RSS_Info[] db_rss_info = new DB_RSS_Info[500];
        /// <summary>
        /// -1 until get_rss_feed_data completes; then it holds the number of rows read, at most
        /// 499.
        /// </summary>
        public int db_rss_count = -1;
        /// <summary>
        /// Row shape of sp_get_rss_feed_data, read by column name rather than position. The fields
        /// are feedtitle, feeddescription, rccontenttype into contenttype, keywords, smallSubhead
        /// into subhead, filename, and ModifyDate into publishDate. Extra columns in the result are
        /// ignored. A column missing from the result makes the indexer throw on the first row.
        /// </summary>
        public struct DB_RSS_Info : IFormattable, System.Collections.IEnumerable
        {
            public string feedtitle;
            public string feeddescription;
            public int contenttype;
            public string keywords;
            public string subhead;
            public string filename;
            /// <summary>
            /// Taken from the ModifyDate column, not from a column with a publish-related name. A
            /// slot that was never loaded holds DateTime.MinValue.
            /// </summary>
            public DateTime publishDate;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Shared by get_story_data and get_story_data_custom, and both start writing at slot 0.
        /// Example: after a load of 10 rows followed by a load of 3, slots 0 to 2 hold the new
        /// rows, slots 3 to 9 still hold the earlier ones, and db_story_data_count reads 3. So only
        /// the leading count slots belong to the latest call.
        /// </summary>
        public DB_Story_Data[] db_story_data = new DB_Story_Data[100];
        /// <summary>
        /// -1 until a story load completes. The two story loaders clamp at 90 and 99 respectively.
        /// </summary>
        public int db_story_data_count = -1;
        /// <summary>
        /// Row shape of sp_get_story_data and sp_get_story_data_custom: 90 columns read by
        /// position, 0 to 89. Text columns go straight through Convert.ToString, which turns NULL
        /// into an empty string. Each numeric and date column is converted inside its own
        /// try/catch, so a bad value there skips one field instead of the row.
        /// </summary>
        public struct DB_Story_Data : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            /// <summary>
            /// category is text here but an int in DB_Related_Story_Info. The story loaders read
            /// column 1 with Convert.ToString, so a numeric category arrives as its digits, for
            /// example "12".
            /// </summary>
            public string category;
            public string filename;
            public string linkline;
            public string headline;
            public string byline;
            public string columnistphoto;
            public string photourl;
            public string photocaption;
            public int photoheight;
            public int photowidth;
            public string largesubhead1;
            public string largesubhead;
            public string photourl1;
            public string smallsubhead1;
            public string smallsubhead;
            public string photocaption1;
            public int photoheight1;
            public int photowidth1;
            public string photourl2;
            public string photocaption2;
            public int photoheight2;
            public int photowidth2;
            public string photourl3;
            public string photocaption3;
            public int photoheight3;
            public int photowidth3;
            public string title;
            public string subtitle;
            public string keywords;
            public string stringdata1;
            public DateTime date1;
            public DateTime date2;
            public DateTime date3;
            public DateTime date4;
            public DateTime date5;
            public DateTime date6;
            public DateTime date7;
            public DateTime date8;

            public string stringdata2;
            public string stringdata3;
            public string stringdata4;
            public string stringdata5;
            public string stringdata6;
            public string stringdata7;

            public string author;
            public string owner;
            public string address1;
            public string address2;
            public string city;
            public string state;
            public string zipcode;
            public string country;
            public string phone;
            public string url;
            public int intData1;
            public string stringdata8;
            public string stringdata9;
            public double realdata1;
            public string stringdata10;
            public string stringdata11;
            public string stringdata12;
            public string stringdata13;
            public string stringdata14;
            public string stringdata15;
            public string stringdata16;
            public string stringdata17;
            public int intData2;
            public int intData3;
            public int intData4;
            public int intData5;
            public int intData6;
            public int intData7;
            public int intData8;
            public double realdata2;
            public int intData9;
            public string stringdata18;
            public int intData10;
            public string story;
            /// <summary>
            /// sequence comes from column 79 and association from column 80. A NULL sequence is
            /// caught by its own try/catch and leaves the previous slot value, while a NULL
            /// association becomes an empty string.
            /// </summary>
            public int sequence;
            public string association;
            /// <summary>
            /// createdate, modifydate and expiredate come from columns 81, 82 and 83. Each is
            /// converted inside its own try/catch, so a NULL date keeps the slot's earlier value,
            /// which is DateTime.MinValue on a fresh instance.
            /// </summary>
            public DateTime createdate;
            public DateTime modifydate;
            public DateTime expiredate;
            public int active;
            public int archived;
            public int locked;
            public string lockedby;
            public DateTime lastlockdate;
            public DateTime startpublishdate;
            public DateTime endpublishdate;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }
        /// <summary>
        /// Filled by Get_Compass_Table_Structure. The used and priority fields are computed in
        /// code, not read from the database.
        /// </summary>
        public DB_Compass_Table_Structure[] table_structure = new DB_Compass_Table_Structure[500];
        /// <summary>
        /// Set by Get_Compass_Table_Structure inside its try, after the reader closes. If the load
        /// throws, the count from the previous call stays and the catch logs the failure.
        /// </summary>
        public int table_structure_count = 0;
        /// <summary>
        /// One column description from sp_get_story_table_structure: table name, ordinal position,
        /// column name, data type, nullability text and length from columns 0 to 5, plus the used
        /// and priority values set in code. Rows are stored in the order the procedure returns
        /// them. Nothing here sorts by position.
        /// </summary>
        public struct DB_Compass_Table_Structure : IFormattable, System.Collections.IEnumerable
        {
            public string table_name;
            public int position;
            public string column_name;
            public string data_type;
            /// <summary>
            /// is_nullable is kept as the text the procedure returns. No code here turns it into a
            /// bool, so callers compare the string themselves.
            /// </summary>
            public string is_nullable;
            public int length;
            /// <summary>
            /// Reset to 0 for every row on each load. Any other value comes from a caller after the
            /// load, and it is lost the next time Get_Compass_Table_Structure runs on this object.
            /// </summary>
            public int used;
            /// <summary>
            /// Ranges from 0 to 3. It is 0 for id and the fixed key columns, 1 for string-prefixed
            /// columns shorter than 4000, and 2 for int-prefixed columns, longer string columns and
            /// lockedby. Every other column gets 3.
            /// </summary>
            public int priority;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        public class tve_akamai_callback
        {
            public int id { get; set; }
            public DateTime date_created { get; set; }
            public string data_dump { get; set; }
            public string action { get; set; }
            public string collectionName { get; set; }
            public string deliveryBaseURL { get; set; }
            public string derivatives { get; set; }
            public string errorCode { get; set; }
            public string foreignID { get; set; }
            public string libraryID { get; set; }
            public string libraryName { get; set; }
            public string mediaId { get; set; }
            public string objectId { get; set; }
            public string resultCode { get; set; }
            public string resultDescription { get; set; }
            public string sourceFileName { get; set; }
            /// <summary>
            /// sourceLengthSeconds is an int. The callback getters read column 16 with
            /// Convert.ToInt32, which throws on NULL and abandons the whole read.
            /// </summary>
            public int sourceLengthSeconds { get; set; }
            public string status { get; set; }
            public string transcodingJobId { get; set; }
            public string watchFolderId { get; set; }
            public string workspaceId { get; set; }
        }
        /// <summary>
        /// get_db_tveverywhere_tve_akamai_callback builds and returns its own list, so this field
        /// stays empty unless a caller fills it.
        /// </summary>
        public List<tve_akamai_callback> db_tve_akamai_callback = new List<tve_akamai_callback>();
        /// <summary>
        /// No method shown assigns this count.
        /// </summary>
        public int db_tveverywhere_tve_akamai_callback_count = 0;

        /// <summary>
        /// video subclass 
        /// </summary>
        public class tve_akamai_callback_video
        {
            public int id { get; set; }
            public DateTime date_created { get; set; }
            public string data_dump { get; set; }
            public string action { get; set; }
            public string collectionName { get; set; }
            public string deliveryBaseURL { get; set; }
            public string derivatives { get; set; }
            public string errorCode { get; set; }
            public string foreignID { get; set; }
            public string libraryID { get; set; }
            public string libraryName { get; set; }
            public string mediaId { get; set; }
            public string objectId { get; set; }
            public string resultCode { get; set; }
            public string resultDescription { get; set; }
            public string sourceFileName { get; set; }
            public int sourceLengthSeconds { get; set; }
            public string status { get; set; }
            public string transcodingJobId { get; set; }
            public string watchFolderId { get; set; }
            public string workspaceId { get; set; }
            public int compass_video_id { get; set; }
            /// <summary>
            /// linkline and videoid are read from columns 22 and 23 of wsp_get_tve_akamai_callback,
            /// after the 21 callback columns and the unused column 21. Neither value is sent back
            /// by any write method here.
            /// </summary>
            public string linkline { get; set; }
            public int videoid { get; set; }
        }

        /// <summary>
        /// Defines the tve akamai access classr.
        /// </summary>
        public class tve_akamai_access
        {
            /// <summary>
            /// Defines the id.
            /// </summary>
            public int id;
            /// <summary>
            /// Defines the date_created.
            /// </summary>
            public DateTime date_created;
            /// <summary>
            /// Defines the IP.
            /// </summary>
            public string IP;
            /// <summary>
            /// Defines the Info.
            /// </summary>
            public string Info;
        }

        /// <summary>
        /// get_db_tve_akamai_access appends to this list. To see only one query's rows, a caller
        /// clears the list before calling, or reads it after a single call on a fresh Compass.
        /// </summary>
        public List<tve_akamai_access> tve_akamai_access_list = new List<tve_akamai_access>();
        /// <summary>
        /// No method shown assigns this count.
        /// </summary>
        public int db_1000_tve_akamai_access_count = 0;

        public class tve_akamai_derivatives
        {
            public int id;
            public int tve_akamai_callback_id;
            public DateTime date_created;
            public string audioBitRateKbps;
            public string frameHeight;
            public string frameWidth;
            public string path;
            public string videoBitRateKbps;
        }
        /// <summary>
        /// Grows with each get_db_tve_akamai_derivatives call on this object. That method adds to
        /// it and never replaces it, and nothing here removes entries.
        /// </summary>
        public List<tve_akamai_derivatives> db_tve_akamai_derivatives = new List<tve_akamai_derivatives>();
        // akamai calback

        public class akamai_callback
        {
            /// <summary>
            /// akamai_callback mirrors tve_akamai_callback field for field but is written through
            /// wsp_modify_akamai_callback. Records of the two kinds therefore go to different
            /// procedures even when their values are identical.
            /// </summary>
            public int id { get; set; }
            public DateTime date_created { get; set; }
            public string data_dump { get; set; }
            public string action { get; set; }
            public string collectionName { get; set; }
            public string deliveryBaseURL { get; set; }
            public string derivatives { get; set; }
            public string errorCode { get; set; }
            public string foreignID { get; set; }
            public string libraryID { get; set; }
            public string libraryName { get; set; }
            public string mediaId { get; set; }
            public string objectId { get; set; }
            public string resultCode { get; set; }
            public string resultDescription { get; set; }
            public string sourceFileName { get; set; }
            public int sourceLengthSeconds { get; set; }
            public string status { get; set; }
            public string transcodingJobId { get; set; }
            public string watchFolderId { get; set; }
            public string workspaceId { get; set; }
        }
        /// <summary>
        /// Like db_tve_akamai_callback, this list is not filled by its getter.
        /// get_db_tveverywhere_akamai_callback returns a new list each call.
        /// </summary>
        public List<akamai_callback> db_akamai_callback = new List<akamai_callback>();
        public int db_tveverywhere_akamai_callback_count = 0;

        /// <summary>
        /// video subclass 
        /// </summary>
        public class akamai_callback_video
        {
            public int id { get; set; }
            public DateTime date_created { get; set; }
            public string data_dump { get; set; }
            public string action { get; set; }
            public string collectionName { get; set; }
            public string deliveryBaseURL { get; set; }
            public string derivatives { get; set; }
            public string errorCode { get; set; }
            public string foreignID { get; set; }
            public string libraryID { get; set; }
            public string libraryName { get; set; }
            public string mediaId { get; set; }
            public string objectId { get; set; }
            public string resultCode { get; set; }
            public string resultDescription { get; set; }
            public string sourceFileName { get; set; }
            public int sourceLengthSeconds { get; set; }
            public string status { get; set; }
            public string transcodingJobId { get; set; }
            public string watchFolderId { get; set; }
            public string workspaceId { get; set; }
            public int compass_video_id { get; set; }
            public string linkline { get; set; }
            public int videoid { get; set; }
        }
        /// <summary>
        /// Grows with every get_db_akamai_access call on this object. That method does not update
        /// db_1000_akamai_access_count, so the list's Count is the only size to rely on.
        /// </summary>
        public List<akamai_access> akamai_access_list = new List<akamai_access>();
        public int db_1000_akamai_access_count = 0;

        /// <summary>
        /// Defines the akamai access classr.
        /// </summary>
        public class akamai_access
        {
            /// <summary>
            /// Defines the id.
            /// </summary>
            public int id;
            /// <summary>
            /// Defines the date_created.
            /// </summary>
            public DateTime date_created;
            /// <summary>
            /// Defines the IP.
            /// </summary>
            public string IP;
            /// <summary>
            /// Defines the Info.
            /// </summary>
            public string Info;
        }

        /// <summary>
        /// Derivative row for the non-tve callbacks, linked through akamai_callback_id. It is
        /// written by modify_db_akamai_derivatives and appended to db_akamai_derivatives by
        /// get_db_akamai_derivatives.
        /// </summary>
        public class akamai_derivatives
        {
            public int id;
            public int akamai_callback_id;
            public DateTime date_created;
            public string audioBitRateKbps;
            public string frameHeight;
            public string frameWidth;
            public string path;
            public string videoBitRateKbps;
        }
        public List<akamai_derivatives> db_akamai_derivatives = new List<akamai_derivatives>();

        // EvleTra.video_meta_import
        public DB_EvleTra_video_meta_import[] db_EvleTra_video_meta_import = new DB_EvleTra_video_meta_import[1000];
        public int db_EvleTra_video_meta_import_count = 0;
        public struct DB_EvleTra_video_meta_import : IFormattable, System.Collections.IEnumerable
        {
            public int id;
            public string batch_identifier;
            public string VIDEO_FILE_NAME;
            public string CAPTION_FILE_NAME;
            public string SHOW_TITLE;
            public string SHOW_TITLE_KEY;
            /// <summary>
            /// SEASON_NUMBER and EPISODE_NUMBER are ints, while EPISODE_YEAR between them is text.
            /// A value such as "2019" therefore goes in as a string, and no numeric check applies
            /// to it.
            /// </summary>
            public int SEASON_NUMBER;
            public string EPISODE_YEAR;
            public int EPISODE_NUMBER;
            public string EPISODE_TITLE;
            public string EPISODE_SYNOPSIS;
            public string DURATION;
            public string RATING;
            public string GENRE;
            public string SUB_GENRE;
            public string SUB_GENRE_TOPIC;
            public string CATEGORY;
            public string KEY_WORDS;
            public string AD_BREAK_1;
            public string AD_BREAK_2;
            public string AD_BREAK_3;
            public string AD_BREAK_4;
            public string AD_BREAK_5;
            public string AD_BREAK_6;
            public string AD_BREAK_7;
            public string AD_BREAK_8;
            public string AD_BREAK_9;
            public string AD_BREAK_10;
            public DateTime FIRST_AIR_DATE;
            public DateTime LAST_AIR_DATE;
            public DateTime LAST_RUN_1st_SEASON;
            public DateTime START_DATE;
            public DateTime END_DATE;
            public string SUBSCRIPTION_TYPE;
            public int Compass_video_id;
            public int Akamai_call_back_id;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return null;
            }
        }


        /// <summary>
        /// List element returned by get_db_EvleTra_video_meta_import. It carries the staging
        /// struct's fields plus PRODUCER_CODE and PRODUCER_NAME, which the struct lacks. Those two
        /// are therefore only read here and never sent by modify_db_EvleTra_video_meta_import.
        /// </summary>
        public class EvleTra_video_meta_import
        {
            public int id;
            public string batch_identifier;
            public string VIDEO_FILE_NAME;
            public string CAPTION_FILE_NAME;
            public string SHOW_TITLE;
            public string SHOW_TITLE_KEY;
            public int SEASON_NUMBER;
            public string EPISODE_YEAR;
            public int EPISODE_NUMBER;
            public string EPISODE_TITLE;
            public string EPISODE_SYNOPSIS;
            public string DURATION;
            public string RATING;
            public string GENRE;
            public string SUB_GENRE;
            public string SUB_GENRE_TOPIC;
            public string CATEGORY;
            public string KEY_WORDS;
            public string AD_BREAK_1;
            public string AD_BREAK_2;
            public string AD_BREAK_3;
            public string AD_BREAK_4;
            public string AD_BREAK_5;
            public string AD_BREAK_6;
            public string AD_BREAK_7;
            public string AD_BREAK_8;
            public string AD_BREAK_9;
            public string AD_BREAK_10;
            public DateTime FIRST_AIR_DATE;
            public DateTime LAST_AIR_DATE;
            public DateTime LAST_RUN_1st_SEASON;
            public DateTime START_DATE;
            public DateTime END_DATE;
            public string SUBSCRIPTION_TYPE;
            public int Compass_video_id;
            public int Akamai_call_back_id;
            /// <summary>
            /// PRODUCER_CODE is read from column 37 and PRODUCER_NAME from column 36, the last two
            /// columns of the import result.
            /// </summary>
            public int PRODUCER_CODE;
            public string PRODUCER_NAME;
        }

        public class user_access_log
        {
            public int id { get; set; }
            public DateTime date_created { get; set; }
            public string action { get; set; }
            public string user_ref_id { get; set; }
            public int compass_user_id { get; set; }
            public string page_url { get; set; }
            public string action_performed { get; set; }
            public string reference_type { get; set; }
            public int reference_pagedata { get; set; }
            public int reference_id { get; set; }
        }
        /// <summary>
        /// get_user_access_log returns a fresh list and does not fill this one.
        /// </summary>
        public List<user_access_log> _List_user_access_log = new List<user_access_log>();

        // construct class
        public Compass()
        {
        }

        // destory class
        ~Compass()
        {
        }

        // get connection string from web.config
        private string connectionString
        {
            get
            {
                // Reads the "ConnectionString" app setting on every call. If the key is missing
                // this is null, and opening the connection then fails.
                return System.Configuration.ConfigurationManager.AppSettings["ConnectionString"];
            }
        }

        // create sql connection
        private SqlConnection createConnection()
        {
            // Returns an unopened connection, and each caller opens and disposes it. Only the
            // loaders above the callback methods use this helper. The callback, access,
            // derivative, import and log methods build their connections from
            // ConfigurationSettings directly, with the same key.
            return new SqlConnection(connectionString);
        }

        // get compass users
        public void get_compass_users(string mode, int id, string userid, string email)
        {
            int k = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            // Open runs before the try block. A connection failure therefore reaches the caller as
            // an exception instead of being absorbed by the empty catch below.
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_compass_users";
            cm.Parameters.Clear();
            // All four arguments are sent on every call, whatever mode holds. Which of them affect
            // the rows that come back is decided inside wsp_get_compass_users.
            cm.Parameters.Add(new SqlParameter("@t0", mode));
            cm.Parameters.Add(new SqlParameter("@t1", id));
            cm.Parameters.Add(new SqlParameter("@t2", userid));
            cm.Parameters.Add(new SqlParameter("@t3", email));

            try
            {
                SqlDataReader dr = cm.ExecuteReader();
                // Only id, names, userid and password are read. The other fields in each slot keep
                // their earlier values.
                while (dr.Read())
                {
                    // Columns are read by position: 0 id, 1 firstname, 2 lastname, 3 userid, 4
                    // password. Convert.ToString turns a NULL text column into an empty string,
                    // but Convert.ToInt32 throws on a NULL id. That exception lands in the empty
                    // catch and ends the loop, with the earlier slots already overwritten.
                    db_compass_users[k].id = System.Convert.ToInt32(dr.GetValue(0));
                    db_compass_users[k].firstname = System.Convert.ToString(dr.GetValue(1));
                    db_compass_users[k].lastname = System.Convert.ToString(dr.GetValue(2));
                    db_compass_users[k].userid = System.Convert.ToString(dr.GetValue(3));
                    db_compass_users[k].password = System.Convert.ToString(dr.GetValue(4));
                    k++;
                    if (k > 4999)
                    {
                        k = 4999;
                    }
                }
                dr.Close();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The finally block closes the connection even when the reader fails. The empty
                // catch means callers cannot tell a failure from an empty result.
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }

        // get compass types
        public void Get_Compass_Application_Types()
        {
            // Takes no arguments and places rows by value rather than by arrival order. An index
            // filled by an earlier call keeps its data when the latest result has no row for that
            // pagedata or sequence.
            int k = 0;
            SqlConnection cn = createConnection();
            // cn.CreateCommand binds the command to the connection in one step. The other loaders
            // reach the same state with new SqlCommand and an assignment to cm.Connection.
            SqlCommand cm = cn.CreateCommand();
            cn.Open();

            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "SP_get_typesgrouping_all";
            cm.Parameters.Clear();

            try
            {
                // Any failure, including an index outside the array, is caught and ignored.
                // Entries written before the failure stay in place.
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    // Rows are stored at the index given by their pagedata value (column 2), not
                    // by arrival order. A later row with the same pagedata replaces the earlier
                    // one, and the value must fall within 0..999 to fit the array.
                    db_compass_application_types[System.Convert.ToInt32(dr.GetValue(2))].id = System.Convert.ToInt32(dr.GetValue(0)); //id - type dropdown id
                    db_compass_application_types[System.Convert.ToInt32(dr.GetValue(2))].sequence = System.Convert.ToInt32(dr.GetValue(1)); //max sequence
                    // Example: a row with id 7, sequence 3 and pagedata 103 writes its id,
                    // sequence, pagedata, type and grouping into
                    // db_compass_application_types[103]. The menu block below writes the same five
                    // values into db_compass_application_menu[3].
                    db_compass_application_types[System.Convert.ToInt32(dr.GetValue(2))].pagedata = System.Convert.ToInt32(dr.GetValue(2)); //column ID  1/101/3/103.... etc
                    db_compass_application_types[System.Convert.ToInt32(dr.GetValue(2))].type = System.Convert.ToString(dr.GetValue(3)); //type
                    db_compass_application_types[System.Convert.ToInt32(dr.GetValue(2))].grouping = System.Convert.ToString(dr.GetValue(4)); //grouping

                    // The menu array is indexed by sequence (column 1) instead. This gives a
                    // second view of the same rows, ordered by menu position, with the same
                    // overwrite-on-duplicate rule.
                    db_compass_application_menu[System.Convert.ToInt32(dr.GetValue(1))].id = System.Convert.ToInt32(dr.GetValue(0));
                    // Each write reconverts its index column from the reader. The value is the
                    // same every time within one row, so all five fields of a row land in the same
                    // slot.
                    db_compass_application_menu[System.Convert.ToInt32(dr.GetValue(1))].sequence = System.Convert.ToInt32(dr.GetValue(1));
                    db_compass_application_menu[System.Convert.ToInt32(dr.GetValue(1))].pagedata = System.Convert.ToInt32(dr.GetValue(2));
                    db_compass_application_menu[System.Convert.ToInt32(dr.GetValue(1))].type = System.Convert.ToString(dr.GetValue(3));
                    db_compass_application_menu[System.Convert.ToInt32(dr.GetValue(1))].grouping = System.Convert.ToString(dr.GetValue(4));
                    // No count field is set from k, so callers find entries by index rather than
                    // by a count.
                    k++;
                    if (k > 4999)
                    {
                        k = 4999;
                    }
                }
                dr.Close();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }


        // get info auth types
        public void Get_Compass_Auth_Info_Types(string mode, int id)
        {
            int k = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wSP_get_compass_auth_info_types";
            cm.Parameters.Clear();
            // mode and id go to the procedure unchanged as @t0 and @t1. Which rows come back for a
            // given mode is decided in wSP_get_compass_auth_info_types.
            cm.Parameters.Add(new SqlParameter("@t0", mode));
            cm.Parameters.Add(new SqlParameter("@t1", id));

            // This method has no try/finally, so a reader or conversion exception propagates to
            // the caller. In that case the count and the event log entry below are skipped.
            SqlDataReader dr = cm.ExecuteReader();
            while (dr.Read())
            {
                // k starts at 0 on each call, so rows overwrite slots in arrival order. The first
                // row always lands in slot 0, whatever an earlier call put there.
                db_compass_auth_info_types[k].id = System.Convert.ToInt32(dr.GetValue(0));
                db_compass_auth_info_types[k].sequence = System.Convert.ToInt32(dr.GetValue(1));
                db_compass_auth_info_types[k].pagedata = System.Convert.ToInt32(dr.GetValue(2));
                db_compass_auth_info_types[k].type = System.Convert.ToString(dr.GetValue(3));
                db_compass_auth_info_types[k].grouping = System.Convert.ToString(dr.GetValue(4));
                db_compass_auth_info_types[k].url = System.Convert.ToString(dr.GetValue(5));
                db_compass_auth_info_types[k].template = System.Convert.ToString(dr.GetValue(6));
                db_compass_auth_info_types[k].data1 = System.Convert.ToString(dr.GetValue(7));
                db_compass_auth_info_types[k].data2 = System.Convert.ToString(dr.GetValue(8));
                db_compass_auth_info_types[k].data3 = System.Convert.ToString(dr.GetValue(9));
                db_compass_auth_info_types[k].data4 = System.Convert.ToString(dr.GetValue(10));
                db_compass_auth_info_types[k].data5 = System.Convert.ToString(dr.GetValue(11));
                db_compass_auth_info_types[k].int1 = System.Convert.ToInt32(dr.GetValue(12));
                db_compass_auth_info_types[k].int2 = System.Convert.ToInt32(dr.GetValue(13));
                db_compass_auth_info_types[k].int3 = System.Convert.ToInt32(dr.GetValue(14));
                db_compass_auth_info_types[k].int4 = System.Convert.ToInt32(dr.GetValue(15));
                db_compass_auth_info_types[k].int5 = System.Convert.ToInt32(dr.GetValue(16));
                db_compass_auth_info_types[k].permissions_id = System.Convert.ToInt32(dr.GetValue(17));
                db_compass_auth_info_types[k].permissions_userid = System.Convert.ToInt32(dr.GetValue(18));
                db_compass_auth_info_types[k].permissions_pagedata = System.Convert.ToInt32(dr.GetValue(19));
                db_compass_auth_info_types[k].permissions_candelete = System.Convert.ToInt32(dr.GetValue(20));
                db_compass_auth_info_types[k].permissions_canadd = System.Convert.ToInt32(dr.GetValue(21));
                // Every integer column here uses Convert.ToInt32 on the raw value, and transdate
                // uses Convert.ToDateTime. A NULL in any of columns 0 to 2 or 12 to 22 therefore
                // throws and stops the load.
                db_compass_auth_info_types[k].transdate = System.Convert.ToDateTime(dr.GetValue(22));
                k++;
                if (k > 4999)
                {
                    k = 4999;
                }
            }
            dr.Close();
            // The count is assigned only after all rows are read. Slots past the count may still
            // hold rows from an earlier, longer load.
            db_compass_auth_info_types_count = k;
            // An event log entry is written on every successful call.
            Messages message = new Messages();
            message.WriteEventLogData("compass", "Get_Compass_Auth_Info_Types");
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get info types
        public void Get_Compass_Info_Types(string mode, int id)
        {
            int k = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wSP_get_compass_info_types";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", mode));
            cm.Parameters.Add(new SqlParameter("@t1", id));

            // There is no try/finally here either. Unlike the auth variant, this method writes no
            // log entry after a successful load.
            SqlDataReader dr = cm.ExecuteReader();
            while (dr.Read())
            {
                db_compass_info_types[k].id = System.Convert.ToInt32(dr.GetValue(0));
                db_compass_info_types[k].sequence = System.Convert.ToInt32(dr.GetValue(1));
                db_compass_info_types[k].pagedata = System.Convert.ToInt32(dr.GetValue(2));
                db_compass_info_types[k].type = System.Convert.ToString(dr.GetValue(3));
                db_compass_info_types[k].grouping = System.Convert.ToString(dr.GetValue(4));
                db_compass_info_types[k].url = System.Convert.ToString(dr.GetValue(5));
                db_compass_info_types[k].template = System.Convert.ToString(dr.GetValue(6));
                db_compass_info_types[k].data1 = System.Convert.ToString(dr.GetValue(7));
                db_compass_info_types[k].data2 = System.Convert.ToString(dr.GetValue(8));
                db_compass_info_types[k].data3 = System.Convert.ToString(dr.GetValue(9));
                db_compass_info_types[k].data4 = System.Convert.ToString(dr.GetValue(10));
                db_compass_info_types[k].data5 = System.Convert.ToString(dr.GetValue(11));
                // Helper.getIntOrZero is applied to the string form, so NULL columns do not throw
                // here. The auth variant uses Convert.ToInt32 directly.
                db_compass_info_types[k].int1 = Helper.getIntOrZero(Convert.ToString(dr.GetValue(12)));
                db_compass_info_types[k].int2 = Helper.getIntOrZero(Convert.ToString(dr.GetValue(13)));
                db_compass_info_types[k].int3 = Helper.getIntOrZero(Convert.ToString(dr.GetValue(14)));
                db_compass_info_types[k].int4 = Helper.getIntOrZero(Convert.ToString(dr.GetValue(15)));
                db_compass_info_types[k].int5 = Helper.getIntOrZero(Convert.ToString(dr.GetValue(16)));
                // The permission fields and transdate are written into db_compass_info_types
                // at the same index k.
                db_compass_info_types[k].permissions_id = Helper.getIntOrZero(Convert.ToString(dr.GetValue(17)));
                db_compass_info_types[k].permissions_userid = Helper.getIntOrZero(Convert.ToString(dr.GetValue(18)));
                db_compass_info_types[k].permissions_pagedata = Helper.getIntOrZero(Convert.ToString(dr.GetValue(19)));
                db_compass_info_types[k].permissions_candelete = Helper.getIntOrZero(Convert.ToString(dr.GetValue(20)));
                db_compass_info_types[k].permissions_canadd = Helper.getIntOrZero(Convert.ToString(dr.GetValue(21)));
                // transdate still goes through Convert.ToDateTime. A NULL date throws even though
                // the integer columns above are routed through Helper.getIntOrZero.
                db_compass_info_types[k].transdate = System.Convert.ToDateTime(dr.GetValue(22));
                k++;
                if (k > 4999)
                {
                    k = 4999;
                }
            }
            dr.Close();
            // Assigned only after the loop finishes. A throw in any row leaves the count from the
            // previous successful call.
            db_compass_info_types_count = k;
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get dbeditdata from stored procedure
        public void get_dbeditdata(int dbeditdata_value)
        {
            // i is both the slot index and the row count, and it starts at 0 on every call. The
            // slot for the nth row is n-1.
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            // dbeditdata_value is the only argument, sent as @type. The command is new, so its
            // parameter collection is already empty and needs no Clear.
            cm.CommandText = "sp_get_info_category";
            cm.Parameters.Add(new SqlParameter("@type", dbeditdata_value));
            // 10,000,000 seconds, about 115.7 days; the command effectively has no timeout.
            cm.CommandTimeout = 10000000;

            try
            {
                SqlDataReader dr = cm.ExecuteReader();

                #region Stored Procedure Results

                // For each row, every column name is compared with the fifteen names below, so
                // columns can arrive in any order. If a name appears twice in the result, the
                // later column wins because it is assigned last.
                while (dr.Read())
                {
                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        // Fields are matched by exact column name with ==, which is
                        // case-sensitive. "title" and "Title" are therefore separate columns, and
                        // a column whose name matches nothing is ignored.
                        if (dr.GetName(j) == "id")
                        {
                            // The direct (int) and (string) casts throw on DBNull or on a
                            // different SQL type. The outer catch then ends the load, and
                            // db_edit_data_count keeps its previous value.
                            db_edit_data[i].id = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "title")
                        {
                            db_edit_data[i].type = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "Grouping")
                        {
                            // Grouping is cast straight to int, so the column must come back as a
                            // SQL int. A smallint or bigint throws InvalidCastException and ends
                            // the load through the catch.
                            db_edit_data[i].grouping = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "Title")
                        {
                            db_edit_data[i].title = (string)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "Data")
                        {
                            db_edit_data[i].data = (string)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "Application_Field_Name")
                        {
                            db_edit_data[i].application_field_name = (string)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "Graphic")
                        {
                            db_edit_data[i].graphic = (string)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "Unique_Name")
                        {
                            db_edit_data[i].unique_name = (string)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "EditType")
                        {
                            db_edit_data[i].edittype = (string)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "NumberRows")
                        {
                            db_edit_data[i].num_rows = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "NumberColumns")
                        {
                            db_edit_data[i].num_cols = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "FormType")
                        {
                            db_edit_data[i].form_type = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "ColSpanTitle")
                        {
                            db_edit_data[i].col_span_title = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "EditField")
                        {
                            db_edit_data[i].edit_fields = (int)dr.GetValue(j);
                        }
                        if (dr.GetName(j) == "convertreturns")
                        {
                            db_edit_data[i].convert_returns = (int)dr.GetValue(j);
                        }

                    }
                    i++;
                }

                #endregion

                // The count is set only when every row has been read without an exception.
                db_edit_data_count = i;
                dr.Close();

            }
            catch (Exception ex)
            {
            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }

        // get related content
        public void get_related_content(int id, int category, int subcat, int mode, int website_id = 0)
        {
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_related_story_data";
            cm.Parameters.Clear();
            // The method takes id before category, but the procedure receives category as @t0 and
            // id as @t1. Binding is by name, so only the parameter names must match the procedure.
            cm.Parameters.Add(new SqlParameter("@t0", category));
            cm.Parameters.Add(new SqlParameter("@t1", id));
            cm.Parameters.Add(new SqlParameter("@t2", subcat));
            cm.Parameters.Add(new SqlParameter("@t3", mode));
            // website_id is always sent, even at its default of 0. Existing callers that omit it
            // therefore still pass 0 to @website_id.
            cm.Parameters.Add(new SqlParameter("@website_id", website_id));

            try
            {
                SqlDataReader dr = cm.ExecuteReader();
                Messages message = new Messages();

                #region Stored Procedure Results

                while (dr.Read())
                {
                    // Columns are read by fixed position. The procedure must return at least 87
                    // columns (indexes up to 86), and column 1 is never read.
                    db_related_story_info[i].rcid = System.Convert.ToInt32(dr.GetValue(0));
                    db_related_story_info[i].rccontenttype = System.Convert.ToInt32(dr.GetValue(2));
                    db_related_story_info[i].rccontentid = System.Convert.ToInt32(dr.GetValue(3));
                    db_related_story_info[i].rcrelatedid = System.Convert.ToInt32(dr.GetValue(4));
                    db_related_story_info[i].rcsequence = System.Convert.ToInt32(dr.GetValue(5));
                    // The story id comes from column 6, after the rc columns. The rc fields and
                    // the story fields of one slot therefore always come from the same result row.
                    db_related_story_info[i].id = System.Convert.ToInt32(dr.GetValue(6));
                    db_related_story_info[i].category = System.Convert.ToInt32(dr.GetValue(7));
                    db_related_story_info[i].filename = System.Convert.ToString(dr.GetValue(8));
                    db_related_story_info[i].linkline = System.Convert.ToString(dr.GetValue(9));
                    db_related_story_info[i].headline = System.Convert.ToString(dr.GetValue(10));
                    db_related_story_info[i].byline = System.Convert.ToString(dr.GetValue(11));
                    db_related_story_info[i].columnistphoto = System.Convert.ToString(dr.GetValue(12));
                    db_related_story_info[i].photourl = System.Convert.ToString(dr.GetValue(13));
                    db_related_story_info[i].photocaption = System.Convert.ToString(dr.GetValue(14));
                    db_related_story_info[i].largesubhead = System.Convert.ToString(dr.GetValue(18));
                    db_related_story_info[i].locked = System.Convert.ToString(dr.GetValue(85));
                    db_related_story_info[i].lockedby = System.Convert.ToString(dr.GetValue(86));
                    db_related_story_info[i].smallsubhead = System.Convert.ToString(dr.GetValue(21));
                    db_related_story_info[i].photocaption1 = System.Convert.ToString(dr.GetValue(22));
                    db_related_story_info[i].photourl1 = System.Convert.ToString(dr.GetValue(19));
                    db_related_story_info[i].photourl2 = System.Convert.ToString(dr.GetValue(25));

                    // Writes only to the debug output, once per row.
                    System.Diagnostics.Debug.WriteLine(i);
                    i++;
                    // Worked example with 600 rows: rows 1 to 499 fill slots 0 to 498 and leave i
                    // at 499. Rows 500 to 600 all write slot 499, each reclamping i to 499. The
                    // count ends at 499, while slot 499 holds row 600.
                    if (i > 499)
                    {
                        i = 499;
                    }
                }

                #endregion

                // db_related_story_count starts at -1, so -1 means no load has completed yet. A
                // failed load leaves the previous value in place.
                db_related_story_count = i;

                dr.Close();
            }
            catch (Exception ex)
            {
                // error handeling here		
                Messages message = new Messages();
                message.WriteEventLogData("Compass.cs", " Get_dbeditdata " + ex);

            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }

        // get related content sorted
        public void get_related_content_sorted(int id, int category, int subcat, int mode, String sort, int website_id = 0)
        {
            // Takes the same arguments as get_related_content plus sort, and fills the same shared
            // array and count. A caller can swap one loader for the other without changing how it
            // reads the results.
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_related_story_data_sorted";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", category));
            cm.Parameters.Add(new SqlParameter("@t1", id));
            cm.Parameters.Add(new SqlParameter("@t2", subcat));
            cm.Parameters.Add(new SqlParameter("@t3", mode));
            cm.Parameters.Add(new SqlParameter("@t4", sort));
            cm.Parameters.Add(new SqlParameter("@website_id", website_id));

            try
            {
                // Same column layout as get_related_content. The sort string is passed to the
                // procedure as @t4 unchanged.
                SqlDataReader dr = cm.ExecuteReader();
                Messages message = new Messages();

                #region Stored Procedure Results

                while (dr.Read())
                {
                    db_related_story_info[i].rcid = System.Convert.ToInt32(dr.GetValue(0));
                    db_related_story_info[i].rccontenttype = System.Convert.ToInt32(dr.GetValue(2));
                    db_related_story_info[i].rccontentid = System.Convert.ToInt32(dr.GetValue(3));
                    db_related_story_info[i].rcrelatedid = System.Convert.ToInt32(dr.GetValue(4));
                    db_related_story_info[i].rcsequence = System.Convert.ToInt32(dr.GetValue(5));
                    db_related_story_info[i].id = System.Convert.ToInt32(dr.GetValue(6));
                    db_related_story_info[i].category = System.Convert.ToInt32(dr.GetValue(7));
                    db_related_story_info[i].filename = System.Convert.ToString(dr.GetValue(8));
                    db_related_story_info[i].linkline = System.Convert.ToString(dr.GetValue(9));
                    db_related_story_info[i].headline = System.Convert.ToString(dr.GetValue(10));
                    db_related_story_info[i].byline = System.Convert.ToString(dr.GetValue(11));
                    db_related_story_info[i].columnistphoto = System.Convert.ToString(dr.GetValue(12));
                    db_related_story_info[i].photourl = System.Convert.ToString(dr.GetValue(13));
                    db_related_story_info[i].photocaption = System.Convert.ToString(dr.GetValue(14));
                    db_related_story_info[i].largesubhead = System.Convert.ToString(dr.GetValue(18));
                    db_related_story_info[i].locked = System.Convert.ToString(dr.GetValue(85));
                    db_related_story_info[i].lockedby = System.Convert.ToString(dr.GetValue(86));
                    db_related_story_info[i].smallsubhead = System.Convert.ToString(dr.GetValue(21));
                    db_related_story_info[i].photocaption1 = System.Convert.ToString(dr.GetValue(22));
                    db_related_story_info[i].photourl1 = System.Convert.ToString(dr.GetValue(19));
                    db_related_story_info[i].photourl2 = System.Convert.ToString(dr.GetValue(25));

                    System.Diagnostics.Debug.WriteLine(i);
                    i++;
                    if (i > 499)
                    {
                        i = 499;
                    }
                }

                #endregion

                // This replaces the count any earlier related-content load set on this object,
                // since all three loaders share it.
                db_related_story_count = i;

                dr.Close();
            }
            catch (Exception ex)
            {
                // error handeling here		
                Messages message = new Messages();
                message.WriteEventLogData("Compass.cs", " Get_dbeditdata " + ex);

            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }

        // get_related_content_byRelatedID
        public void get_related_content_byRelatedID(int relatedid, int category, int subcat, int mode, int website_id = 0)
        {
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_related_story_data_byRelatedID";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", category));
            cm.Parameters.Add(new SqlParameter("@t1", relatedid));
            cm.Parameters.Add(new SqlParameter("@t2", subcat));
            cm.Parameters.Add(new SqlParameter("@t3", mode));
            cm.Parameters.Add(new SqlParameter("@website_id", website_id));

            try
            {
                // Here @t1 carries the related id rather than the story id. The row layout is the
                // same as in get_related_content.
                SqlDataReader dr = cm.ExecuteReader();
                Messages message = new Messages();

                #region Stored Procedure Results

                while (dr.Read())
                {
                    db_related_story_info[i].rcid = System.Convert.ToInt32(dr.GetValue(0));
                    db_related_story_info[i].rccontenttype = System.Convert.ToInt32(dr.GetValue(2));
                    db_related_story_info[i].rccontentid = System.Convert.ToInt32(dr.GetValue(3));
                    db_related_story_info[i].rcrelatedid = System.Convert.ToInt32(dr.GetValue(4));
                    db_related_story_info[i].rcsequence = System.Convert.ToInt32(dr.GetValue(5));
                    db_related_story_info[i].id = System.Convert.ToInt32(dr.GetValue(6));
                    db_related_story_info[i].category = System.Convert.ToInt32(dr.GetValue(7));
                    db_related_story_info[i].filename = System.Convert.ToString(dr.GetValue(8));
                    db_related_story_info[i].linkline = System.Convert.ToString(dr.GetValue(9));
                    db_related_story_info[i].headline = System.Convert.ToString(dr.GetValue(10));
                    db_related_story_info[i].byline = System.Convert.ToString(dr.GetValue(11));
                    db_related_story_info[i].columnistphoto = System.Convert.ToString(dr.GetValue(12));
                    db_related_story_info[i].photourl = System.Convert.ToString(dr.GetValue(13));
                    db_related_story_info[i].photocaption = System.Convert.ToString(dr.GetValue(14));
                    db_related_story_info[i].largesubhead = System.Convert.ToString(dr.GetValue(18));
                    db_related_story_info[i].locked = System.Convert.ToString(dr.GetValue(85));
                    db_related_story_info[i].lockedby = System.Convert.ToString(dr.GetValue(86));
                    db_related_story_info[i].smallsubhead = System.Convert.ToString(dr.GetValue(21));
                    db_related_story_info[i].photocaption1 = System.Convert.ToString(dr.GetValue(22));
                    db_related_story_info[i].photourl1 = System.Convert.ToString(dr.GetValue(19));
                    db_related_story_info[i].photourl2 = System.Convert.ToString(dr.GetValue(25));

                    System.Diagnostics.Debug.WriteLine(i);
                    i++;
                    if (i > 499)
                    {
                        i = 499;
                    }
                }

                #endregion

                db_related_story_count = i;

                dr.Close();
            }
            catch (Exception ex)
            {
                // error handeling here		
                Messages message = new Messages();
                message.WriteEventLogData("Compass.cs", " Get_dbeditdata " + ex);

            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }

        // get rss feed data
        public void get_rss_feed_data(int id)
        {
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_rss_feed_data";
            cm.Parameters.Clear();
            // id is the only argument, sent as @t0. Rows fill db_rss_info from slot 0, and
            // db_rss_count is set after the last row.
            cm.Parameters.Add(new SqlParameter("@t0", id));

            // Unlike the related-content loaders, the catch here logs nothing. A failed load is
            // visible only as an unchanged db_rss_count.
            try
            {
                SqlDataReader dr = cm.ExecuteReader();

                #region Stored Procedure Results

                while (dr.Read())
                {
                    // Fields are read by column name here, so the column order from
                    // sp_get_rss_feed_data does not matter. Each name must exist, or the reader
                    // throws.
                    db_rss_info[i].feedtitle = System.Convert.ToString(dr["feedtitle"]);
                    db_rss_info[i].feeddescription = System.Convert.ToString(dr["feeddescription"]);
                    // The stored field is contenttype, but the column read is rccontenttype.
                    // Convert.ToInt32 throws on a NULL there, which ends the load.
                    db_rss_info[i].contenttype = System.Convert.ToInt32(dr["rccontenttype"]);
                    db_rss_info[i].keywords = System.Convert.ToString(dr["keywords"]);
                    // Convert.ToString returns an empty string for DBNull, so subhead is never
                    // null after this step.
                    string strSubHead = System.Convert.ToString(dr["smallSubhead"]);
                    if (strSubHead != "" && strSubHead != String.Empty)
                    {
                        db_rss_info[i].subhead = strSubHead;
                    }
                    else
                    {
                        db_rss_info[i].subhead = "";
                    }
                    db_rss_info[i].filename = System.Convert.ToString(dr["filename"]);
                    // The publish date comes from ModifyDate. A NULL there throws, which ends the
                    // load, and db_rss_count then keeps its previous value.
                    db_rss_info[i].publishDate = System.Convert.ToDateTime(dr["ModifyDate"]);

                    // Same 499 clamp as the related-content loaders. Rows past the 500th all
                    // overwrite slot 499, and db_rss_count stops at 499.
                    i++;
                    if (i > 499)
                    {
                        i = 499;
                    }
                }

                #endregion

                db_rss_count = i;

                dr.Close();
            }
            catch (Exception ex)
            {
                // error handeling here		
            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }

        // get story data
        public void get_story_data(int id)
        {
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_story_data";
            cm.Parameters.Clear();
            // id is the only parameter sp_get_story_data receives, sent as @t0.
            cm.Parameters.Add(new SqlParameter("@t0", id));

            // There is no try/finally here, so an exception from the reader or from an unguarded
            // conversion leaves this method before the cleanup at the end.
            SqlDataReader dr = cm.ExecuteReader();
            Messages message = new Messages();

            #region Stored Procedure Results

            while (dr.Read())
            {
                // The procedure must return at least 90 columns (indexes 0..89) in this fixed
                // order.
                db_story_data[i].id = System.Convert.ToInt32(dr.GetValue(0));
                // Text columns like these have no try/catch around them. Convert.ToString turns
                // NULL into an empty string, so only a column index past the end of the row can
                // throw here.
                db_story_data[i].category = System.Convert.ToString(dr.GetValue(1));
                db_story_data[i].filename = System.Convert.ToString(dr.GetValue(2));
                db_story_data[i].linkline = System.Convert.ToString(dr.GetValue(3));
                db_story_data[i].headline = System.Convert.ToString(dr.GetValue(4));
                db_story_data[i].byline = System.Convert.ToString(dr.GetValue(5));
                db_story_data[i].columnistphoto = System.Convert.ToString(dr.GetValue(6));
                db_story_data[i].photourl = System.Convert.ToString(dr.GetValue(7));
                db_story_data[i].photocaption = System.Convert.ToString(dr.GetValue(8));
                // Each numeric or date field has its own try/catch, so one NULL or malformed value
                // does not stop the row. The field keeps whatever the struct slot already held,
                // which can be a value from an earlier load.
                try
                {
                    db_story_data[i].photoheight = System.Convert.ToInt32(dr.GetValue(9));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth = System.Convert.ToInt32(dr.GetValue(10));
                }
                catch
                {
                }
                db_story_data[i].largesubhead1 = System.Convert.ToString(dr.GetValue(11));
                db_story_data[i].largesubhead = System.Convert.ToString(dr.GetValue(12));
                db_story_data[i].photourl1 = System.Convert.ToString(dr.GetValue(13));

                db_story_data[i].smallsubhead1 = System.Convert.ToString(dr.GetValue(14));
                db_story_data[i].smallsubhead = System.Convert.ToString(dr.GetValue(15));

                db_story_data[i].photocaption1 = System.Convert.ToString(dr.GetValue(16));
                try
                {
                    db_story_data[i].photoheight1 = System.Convert.ToInt32(dr.GetValue(17));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth1 = System.Convert.ToInt32(dr.GetValue(18));
                }
                catch
                {
                }

                db_story_data[i].photourl2 = System.Convert.ToString(dr.GetValue(19));
                db_story_data[i].photocaption2 = System.Convert.ToString(dr.GetValue(20));
                try
                {
                    db_story_data[i].photoheight2 = System.Convert.ToInt32(dr.GetValue(21));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth2 = System.Convert.ToInt32(dr.GetValue(22));
                }
                catch
                {
                }

                db_story_data[i].photourl3 = System.Convert.ToString(dr.GetValue(23));
                db_story_data[i].photocaption3 = System.Convert.ToString(dr.GetValue(24));
                try
                {
                    db_story_data[i].photoheight3 = System.Convert.ToInt32(dr.GetValue(25));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth3 = System.Convert.ToInt32(dr.GetValue(26));
                }
                catch
                {
                }
                db_story_data[i].title = System.Convert.ToString(dr.GetValue(27));
                db_story_data[i].subtitle = System.Convert.ToString(dr.GetValue(28));
                db_story_data[i].keywords = System.Convert.ToString(dr.GetValue(29));
                db_story_data[i].stringdata1 = System.Convert.ToString(dr.GetValue(30));
                try
                {
                    db_story_data[i].date1 = System.Convert.ToDateTime(dr.GetValue(31));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date2 = System.Convert.ToDateTime(dr.GetValue(32));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date3 = System.Convert.ToDateTime(dr.GetValue(33));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date4 = System.Convert.ToDateTime(dr.GetValue(34));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date5 = System.Convert.ToDateTime(dr.GetValue(35));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date6 = System.Convert.ToDateTime(dr.GetValue(36));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date7 = System.Convert.ToDateTime(dr.GetValue(37));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date8 = System.Convert.ToDateTime(dr.GetValue(38));
                }
                catch
                {
                }
                db_story_data[i].stringdata2 = System.Convert.ToString(dr.GetValue(39));
                db_story_data[i].stringdata3 = System.Convert.ToString(dr.GetValue(40));
                db_story_data[i].stringdata4 = System.Convert.ToString(dr.GetValue(41));
                db_story_data[i].stringdata5 = System.Convert.ToString(dr.GetValue(42));
                db_story_data[i].stringdata6 = System.Convert.ToString(dr.GetValue(43));
                db_story_data[i].stringdata7 = System.Convert.ToString(dr.GetValue(44));
                db_story_data[i].author = System.Convert.ToString(dr.GetValue(45));
                db_story_data[i].owner = System.Convert.ToString(dr.GetValue(46));
                db_story_data[i].address1 = System.Convert.ToString(dr.GetValue(47));
                db_story_data[i].address2 = System.Convert.ToString(dr.GetValue(48));
                db_story_data[i].city = System.Convert.ToString(dr.GetValue(49));
                db_story_data[i].state = System.Convert.ToString(dr.GetValue(50));
                db_story_data[i].zipcode = System.Convert.ToString(dr.GetValue(51));
                db_story_data[i].country = System.Convert.ToString(dr.GetValue(52));
                db_story_data[i].phone = System.Convert.ToString(dr.GetValue(53));
                db_story_data[i].url = System.Convert.ToString(dr.GetValue(54));
                try
                {
                    db_story_data[i].intData1 = System.Convert.ToInt32(dr.GetValue(55));
                }
                catch
                {
                }
                db_story_data[i].stringdata8 = System.Convert.ToString(dr.GetValue(56));
                db_story_data[i].stringdata9 = System.Convert.ToString(dr.GetValue(57));
                try
                {
                    db_story_data[i].realdata1 = System.Convert.ToInt32(dr.GetValue(58));
                }
                catch
                {
                }
                db_story_data[i].stringdata10 = System.Convert.ToString(dr.GetValue(59));
                db_story_data[i].stringdata11 = System.Convert.ToString(dr.GetValue(60));
                db_story_data[i].stringdata12 = System.Convert.ToString(dr.GetValue(61));
                try
                {
                    db_story_data[i].stringdata13 = System.Convert.ToString(dr.GetValue(62));
                }
                catch
                {
                }
                db_story_data[i].stringdata14 = System.Convert.ToString(dr.GetValue(63));
                db_story_data[i].stringdata15 = System.Convert.ToString(dr.GetValue(64));
                db_story_data[i].stringdata16 = System.Convert.ToString(dr.GetValue(65));
                db_story_data[i].stringdata17 = System.Convert.ToString(dr.GetValue(66));
                try
                {
                    db_story_data[i].intData2 = System.Convert.ToInt32(dr.GetValue(67));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData3 = System.Convert.ToInt32(dr.GetValue(68));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData4 = System.Convert.ToInt32(dr.GetValue(69));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData5 = System.Convert.ToInt32(dr.GetValue(70));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData6 = System.Convert.ToInt32(dr.GetValue(71));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData7 = System.Convert.ToInt32(dr.GetValue(72));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData8 = System.Convert.ToInt32(dr.GetValue(73));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].realdata2 = System.Convert.ToInt32(dr.GetValue(74));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData9 = System.Convert.ToInt32(dr.GetValue(75));
                }
                catch
                {
                }
                db_story_data[i].stringdata18 = System.Convert.ToString(dr.GetValue(76));
                try
                {
                    db_story_data[i].intData10 = System.Convert.ToInt32(dr.GetValue(77));
                }
                catch
                {
                }
                // story is read from column 78 with Convert.ToString. Like the other text columns,
                // it is an empty string rather than null when the column is NULL.
                db_story_data[i].story = System.Convert.ToString(dr.GetValue(78));
                try
                {
                    db_story_data[i].sequence = System.Convert.ToInt32(dr.GetValue(79));
                }
                catch
                {
                }
                db_story_data[i].association = System.Convert.ToString(dr.GetValue(80));
                try
                {
                    db_story_data[i].createdate = System.Convert.ToDateTime(dr.GetValue(81));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].modifydate = System.Convert.ToDateTime(dr.GetValue(82));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].expiredate = System.Convert.ToDateTime(dr.GetValue(83));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].active = System.Convert.ToInt32(dr.GetValue(84));
                }
                catch
                {
                }
                try
                {
                    // archived and locked come from columns 85 and 86 here. The related-story
                    // procedures use those same positions for locked and lockedby, so positions
                    // are not interchangeable between the two layouts.
                    db_story_data[i].archived = System.Convert.ToInt32(dr.GetValue(85));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].locked = System.Convert.ToInt32(dr.GetValue(86));
                }
                catch
                {
                }
                db_story_data[i].lockedby = System.Convert.ToString(dr.GetValue(87));
                try
                {
                    db_story_data[i].startpublishdate = System.Convert.ToDateTime(dr.GetValue(88));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].endpublishdate = System.Convert.ToDateTime(dr.GetValue(89));
                }
                catch
                {
                }
                // Worked example with 120 rows: rows 1 to 90 fill slots 0 to 89 and leave i at 90.
                // Rows 91 to 120 all write slot 90, and the count ends at 90. The array has 100
                // slots, so slots 91 to 99 are written only by get_story_data_custom.
                i++;
                // The index stops at 90, so any rows after that all overwrite slot 90 and the
                // count never exceeds 90.
                if (i > 90)
                {
                    i = 90;
                }
            }

            #endregion

            // db_story_data_count starts at -1, so -1 means nothing has been loaded yet.
            db_story_data_count = i;

            dr.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get story data custom, with one or 2 parameters
        public void get_story_data_custom(string mode, int id, string info)
        {
            int i = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_story_data_custom";
            cm.Parameters.Clear();
            // mode, id and info go to sp_get_story_data_custom as @t0, @t1 and @t2. The procedure
            // must return the same 90-column layout as sp_get_story_data, because the loop below
            // reads it by the same positions.
            cm.Parameters.Add(new SqlParameter("@t0", mode));
            cm.Parameters.Add(new SqlParameter("@t1", id));
            cm.Parameters.Add(new SqlParameter("@t2", info));

            // This is the same row layout as get_story_data, but the index is clamped at 99
            // instead of 90.
            SqlDataReader dr = cm.ExecuteReader();
            Messages message = new Messages();

            #region Stored Procedure Results

            while (dr.Read())
            {
                db_story_data[i].id = System.Convert.ToInt32(dr.GetValue(0));
                db_story_data[i].category = System.Convert.ToString(dr.GetValue(1));
                db_story_data[i].filename = System.Convert.ToString(dr.GetValue(2));
                db_story_data[i].linkline = System.Convert.ToString(dr.GetValue(3));
                db_story_data[i].headline = System.Convert.ToString(dr.GetValue(4));
                db_story_data[i].byline = System.Convert.ToString(dr.GetValue(5));
                db_story_data[i].columnistphoto = System.Convert.ToString(dr.GetValue(6));
                db_story_data[i].photourl = System.Convert.ToString(dr.GetValue(7));
                db_story_data[i].photocaption = System.Convert.ToString(dr.GetValue(8));
                try
                {
                    db_story_data[i].photoheight = System.Convert.ToInt32(dr.GetValue(9));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth = System.Convert.ToInt32(dr.GetValue(10));
                }
                catch
                {
                }
                db_story_data[i].largesubhead1 = System.Convert.ToString(dr.GetValue(11));
                db_story_data[i].largesubhead = System.Convert.ToString(dr.GetValue(12));
                db_story_data[i].photourl1 = System.Convert.ToString(dr.GetValue(13));

                db_story_data[i].smallsubhead1 = System.Convert.ToString(dr.GetValue(14));
                db_story_data[i].smallsubhead = System.Convert.ToString(dr.GetValue(15));

                db_story_data[i].photocaption1 = System.Convert.ToString(dr.GetValue(16));
                try
                {
                    db_story_data[i].photoheight1 = System.Convert.ToInt32(dr.GetValue(17));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth1 = System.Convert.ToInt32(dr.GetValue(18));
                }
                catch
                {
                }

                db_story_data[i].photourl2 = System.Convert.ToString(dr.GetValue(19));
                db_story_data[i].photocaption2 = System.Convert.ToString(dr.GetValue(20));
                try
                {
                    db_story_data[i].photoheight2 = System.Convert.ToInt32(dr.GetValue(21));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth2 = System.Convert.ToInt32(dr.GetValue(22));
                }
                catch
                {
                }

                db_story_data[i].photourl3 = System.Convert.ToString(dr.GetValue(23));
                db_story_data[i].photocaption3 = System.Convert.ToString(dr.GetValue(24));
                try
                {
                    db_story_data[i].photoheight3 = System.Convert.ToInt32(dr.GetValue(25));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].photowidth3 = System.Convert.ToInt32(dr.GetValue(26));
                }
                catch
                {
                }
                db_story_data[i].title = System.Convert.ToString(dr.GetValue(27));
                db_story_data[i].subtitle = System.Convert.ToString(dr.GetValue(28));
                db_story_data[i].keywords = System.Convert.ToString(dr.GetValue(29));
                db_story_data[i].stringdata1 = System.Convert.ToString(dr.GetValue(30));
                try
                {
                    db_story_data[i].date1 = System.Convert.ToDateTime(dr.GetValue(31));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date2 = System.Convert.ToDateTime(dr.GetValue(32));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date3 = System.Convert.ToDateTime(dr.GetValue(33));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date4 = System.Convert.ToDateTime(dr.GetValue(34));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date5 = System.Convert.ToDateTime(dr.GetValue(35));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date6 = System.Convert.ToDateTime(dr.GetValue(36));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date7 = System.Convert.ToDateTime(dr.GetValue(37));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].date8 = System.Convert.ToDateTime(dr.GetValue(38));
                }
                catch
                {
                }
                db_story_data[i].stringdata2 = System.Convert.ToString(dr.GetValue(39));
                db_story_data[i].stringdata3 = System.Convert.ToString(dr.GetValue(40));
                db_story_data[i].stringdata4 = System.Convert.ToString(dr.GetValue(41));
                db_story_data[i].stringdata5 = System.Convert.ToString(dr.GetValue(42));
                db_story_data[i].stringdata6 = System.Convert.ToString(dr.GetValue(43));
                db_story_data[i].stringdata7 = System.Convert.ToString(dr.GetValue(44));
                db_story_data[i].author = System.Convert.ToString(dr.GetValue(45));
                db_story_data[i].owner = System.Convert.ToString(dr.GetValue(46));
                db_story_data[i].address1 = System.Convert.ToString(dr.GetValue(47));
                db_story_data[i].address2 = System.Convert.ToString(dr.GetValue(48));
                db_story_data[i].city = System.Convert.ToString(dr.GetValue(49));
                db_story_data[i].state = System.Convert.ToString(dr.GetValue(50));
                db_story_data[i].zipcode = System.Convert.ToString(dr.GetValue(51));
                db_story_data[i].country = System.Convert.ToString(dr.GetValue(52));
                db_story_data[i].phone = System.Convert.ToString(dr.GetValue(53));
                db_story_data[i].url = System.Convert.ToString(dr.GetValue(54));
                try
                {
                    db_story_data[i].intData1 = System.Convert.ToInt32(dr.GetValue(55));
                }
                catch
                {
                }
                db_story_data[i].stringdata8 = System.Convert.ToString(dr.GetValue(56));
                db_story_data[i].stringdata9 = System.Convert.ToString(dr.GetValue(57));
                try
                {
                    db_story_data[i].realdata1 = System.Convert.ToInt32(dr.GetValue(58));
                }
                catch
                {
                }
                db_story_data[i].stringdata10 = System.Convert.ToString(dr.GetValue(59));
                db_story_data[i].stringdata11 = System.Convert.ToString(dr.GetValue(60));
                db_story_data[i].stringdata12 = System.Convert.ToString(dr.GetValue(61));
                try
                {
                    db_story_data[i].stringdata13 = System.Convert.ToString(dr.GetValue(62));
                }
                catch
                {
                }
                db_story_data[i].stringdata14 = System.Convert.ToString(dr.GetValue(63));
                db_story_data[i].stringdata15 = System.Convert.ToString(dr.GetValue(64));
                db_story_data[i].stringdata16 = System.Convert.ToString(dr.GetValue(65));
                db_story_data[i].stringdata17 = System.Convert.ToString(dr.GetValue(66));
                try
                {
                    db_story_data[i].intData2 = System.Convert.ToInt32(dr.GetValue(67));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData3 = System.Convert.ToInt32(dr.GetValue(68));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData4 = System.Convert.ToInt32(dr.GetValue(69));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData5 = System.Convert.ToInt32(dr.GetValue(70));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData6 = System.Convert.ToInt32(dr.GetValue(71));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData7 = System.Convert.ToInt32(dr.GetValue(72));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData8 = System.Convert.ToInt32(dr.GetValue(73));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].realdata2 = System.Convert.ToInt32(dr.GetValue(74));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].intData9 = System.Convert.ToInt32(dr.GetValue(75));
                }
                catch
                {
                }
                db_story_data[i].stringdata18 = System.Convert.ToString(dr.GetValue(76));
                try
                {
                    db_story_data[i].intData10 = System.Convert.ToInt32(dr.GetValue(77));
                }
                catch
                {
                }
                db_story_data[i].story = System.Convert.ToString(dr.GetValue(78));
                try
                {
                    db_story_data[i].sequence = System.Convert.ToInt32(dr.GetValue(79));
                }
                catch
                {
                }
                db_story_data[i].association = System.Convert.ToString(dr.GetValue(80));
                try
                {
                    db_story_data[i].createdate = System.Convert.ToDateTime(dr.GetValue(81));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].modifydate = System.Convert.ToDateTime(dr.GetValue(82));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].expiredate = System.Convert.ToDateTime(dr.GetValue(83));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].active = System.Convert.ToInt32(dr.GetValue(84));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].archived = System.Convert.ToInt32(dr.GetValue(85));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].locked = System.Convert.ToInt32(dr.GetValue(86));
                }
                catch
                {
                }
                db_story_data[i].lockedby = System.Convert.ToString(dr.GetValue(87));
                try
                {
                    db_story_data[i].startpublishdate = System.Convert.ToDateTime(dr.GetValue(88));
                }
                catch
                {
                }
                try
                {
                    db_story_data[i].endpublishdate = System.Convert.ToDateTime(dr.GetValue(89));
                }
                catch
                {
                }
                i++;
                // Extra rows keep overwriting slot 99, the last slot of the 100-element array.
                if (i > 99)
                {
                    i = 99;
                }
            }

            #endregion

            // Worked example with 150 rows: rows 1 to 99 fill slots 0 to 98 and leave i at 99.
            // Rows 100 to 150 all write slot 99. The count reads 99, while slot 99 holds row 150.
            db_story_data_count = i;

            dr.Close();

            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get compass table structure
        public void Get_Compass_Table_Structure(string table)
        {
            int k = 0;
            SqlConnection cn = createConnection();
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "sp_get_story_table_structure";
            cm.Parameters.Clear();
            // table is sent unchanged as @tableName. Each result row describes one column, stored
            // in arrival order from slot 0.
            cm.Parameters.Add(new SqlParameter("@tableName", table));

            try
            {
                SqlDataReader dr = cm.ExecuteReader();
                while (dr.Read())
                {
                    table_structure[k].table_name = System.Convert.ToString(dr.GetValue(0));
                    // position goes through Convert.ToInt32 without a guard. A NULL there throws
                    // to the outer catch, which logs and leaves table_structure_count unchanged.
                    table_structure[k].position = System.Convert.ToInt32(dr.GetValue(1));
                    // Convert.ToString turns a NULL column name into an empty string, so the
                    // ToLower calls below never see null. An empty name matches no prefix and no
                    // exact name, so it gets priority 3.
                    table_structure[k].column_name = System.Convert.ToString(dr.GetValue(2));
                    table_structure[k].data_type = System.Convert.ToString(dr.GetValue(3));
                    table_structure[k].is_nullable = System.Convert.ToString(dr.GetValue(4));
                    try
                    {
                        // Convert.ToInt32 throws on DBNull, for example a column with no character
                        // length. The catch turns that into a length of 0, which then counts as
                        // under 4000.
                        table_structure[k].length = System.Convert.ToInt32(dr.GetValue(5));
                    }
                    catch
                    {
                        table_structure[k].length = 0;
                    }
                    // Every column starts unused on each load. Callers mark columns as used after
                    // this method returns.
                    table_structure[k].used = 0;
                    // Priority is derived from the column name and its length. Examples: "int3"
                    // gives 2; "stringdata5" with length 255 gives 1; "stringdata5" with length
                    // 4000 or more gives 2; "story" gives 3; "Headline" gives 0.
                    if (table_structure[k].column_name.ToLower().StartsWith("int")) table_structure[k].priority = 2;
                    else if (table_structure[k].column_name.ToLower().StartsWith("string"))
                    {
                        if (table_structure[k].length < 4000) table_structure[k].priority = 1;
                        else table_structure[k].priority = 2;
                    }
                    else table_structure[k].priority = 3;
                    // The exact-name checks run after the prefix rules so they override them. "id"
                    // is compared case-sensitively, while the other names are lowercased first.
                    // "lockedby" would otherwise get 3 from the fallback; here it is set to 2.
                    if (table_structure[k].column_name == "id") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "category") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "filename") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "linkline") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "headline") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "keywords") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "byline") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "active") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "locked") table_structure[k].priority = 0;
                    if (table_structure[k].column_name.ToLower() == "lockedby") table_structure[k].priority = 2;
                    k++;
                    if (k > 4999)
                    {
                        k = 4999;
                    }
                }
                dr.Close();
                table_structure_count = k;
            }
            catch (Exception ex)
            {
                Messages message = new Messages();
                // Only the method name is logged. The exception's message and stack are not passed
                // to WriteEventLogData.
                message.WriteEventLogData("compass", "Get_Compass_Table_Structure");
            }
            finally
            {
                cm.Dispose();
                cn.Close();
                cn.Dispose();
            }
        }



        /// <summary>
        /// Sends only id and compass_video_id from the video object, and ignores its other
        /// properties.
        /// </summary>
        public int update_db_tveverywhere_tve_akamai_callback_compass_id(tve_akamai_callback_video _tve_akamai_callback_video)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            // Reads the same ConnectionString key as the connectionString property, but through
            // ConfigurationSettings.AppSettings instead of ConfigurationManager. Every method from
            // here to the end of the class builds its connection the same way.
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_update_tve_akamai_callback_compass_id";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _tve_akamai_callback_video.id));
            cm.Parameters.Add(new SqlParameter("@t1", _tve_akamai_callback_video.compass_video_id));
            // 10,000,000 seconds is about 115.7 days, so in practice this call waits until the
            // server finishes or the connection drops.
            cm.CommandTimeout = 10000000;
            // With no try/finally, an exception from Open or ExecuteNonQuery reaches the caller
            // before the Dispose and Close calls below run.
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
            // Always returns 0, whatever the procedure did.
            return 0;
        }

        // modify db tveverywhere tve akamai callback
        public int modify_db_tveverywhere_tve_akamai_callback(tve_akamai_callback _tve_akamai_callback)
        {
            // Returns the id produced by the procedure. All callback fields are passed
            // positionally as @t0..@t20.
            int ret = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_tve_akamai_callback";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _tve_akamai_callback.id));
            // date_created must be set before this call. SqlParameter infers SqlDbType.DateTime
            // from a DateTime value, and that type's range starts well after DateTime.MinValue,
            // the default of an unset field. An untouched date therefore makes the send throw
            // before the procedure runs.
            cm.Parameters.Add(new SqlParameter("@t1", _tve_akamai_callback.date_created));
            cm.Parameters.Add(new SqlParameter("@t2", _tve_akamai_callback.data_dump));
            cm.Parameters.Add(new SqlParameter("@t3", _tve_akamai_callback.action));
            cm.Parameters.Add(new SqlParameter("@t4", _tve_akamai_callback.collectionName));
            cm.Parameters.Add(new SqlParameter("@t5", _tve_akamai_callback.deliveryBaseURL));
            cm.Parameters.Add(new SqlParameter("@t6", _tve_akamai_callback.derivatives));
            cm.Parameters.Add(new SqlParameter("@t7", _tve_akamai_callback.errorCode));
            cm.Parameters.Add(new SqlParameter("@t8", _tve_akamai_callback.foreignID));
            cm.Parameters.Add(new SqlParameter("@t9", _tve_akamai_callback.libraryID));
            cm.Parameters.Add(new SqlParameter("@t10", _tve_akamai_callback.libraryName));
            cm.Parameters.Add(new SqlParameter("@t11", _tve_akamai_callback.mediaId));
            cm.Parameters.Add(new SqlParameter("@t12", _tve_akamai_callback.objectId));
            cm.Parameters.Add(new SqlParameter("@t13", _tve_akamai_callback.resultCode));
            cm.Parameters.Add(new SqlParameter("@t14", _tve_akamai_callback.resultDescription));
            cm.Parameters.Add(new SqlParameter("@t15", _tve_akamai_callback.sourceFileName));
            cm.Parameters.Add(new SqlParameter("@t16", _tve_akamai_callback.sourceLengthSeconds));
            cm.Parameters.Add(new SqlParameter("@t17", _tve_akamai_callback.status));
            cm.Parameters.Add(new SqlParameter("@t18", _tve_akamai_callback.transcodingJobId));
            cm.Parameters.Add(new SqlParameter("@t19", _tve_akamai_callback.watchFolderId));
            cm.Parameters.Add(new SqlParameter("@t20", _tve_akamai_callback.workspaceId));
            // Declared with Direction Output and no value. Value is filled only once
            // ExecuteNonQuery returns, which is why the read of @newId comes after the call.
            cm.Parameters.Add("@newId", SqlDbType.Int).Direction = ParameterDirection.Output;
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
            // The output parameter is still readable after the command is disposed. The procedure
            // must assign @newId, because a DBNull value makes the (int) cast throw.
            ret = (int)cm.Parameters["@newId"].Value;
            return ret;
        }

        // get db tveverywhere tve akamai callback
        public List<tve_akamai_callback_video> get_db_tveverywhere_tve_akamai_callback(string mode, int parm1, int parm2, string parm3)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_tve_akamai_callback";

            cm.Parameters.Clear();
            // mode and the three parm values go to the procedure unchanged. How mode selects rows
            // is decided inside wsp_get_tve_akamai_callback.
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();

            // A new list is built on each call. Unlike the access and derivatives getters, this
            // does not touch any instance list.
            List<tve_akamai_callback_video> mylist = new List<Elsavel.Compass.tve_akamai_callback_video>();

            // Each row becomes a new object, so the returned list holds one independent entry per
            // row, in reader order.
            while (objReader.Read())
            {
                tve_akamai_callback_video t1 = new tve_akamai_callback_video();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(1));
                t1.data_dump = Convert.ToString(objReader.GetValue(2));
                t1.action = Convert.ToString(objReader.GetValue(3));
                t1.collectionName = Convert.ToString(objReader.GetValue(4));
                t1.deliveryBaseURL = Convert.ToString(objReader.GetValue(5));
                t1.derivatives = Convert.ToString(objReader.GetValue(6));
                t1.errorCode = Convert.ToString(objReader.GetValue(7));
                t1.foreignID = Convert.ToString(objReader.GetValue(8));
                t1.libraryID = Convert.ToString(objReader.GetValue(9));
                t1.libraryName = Convert.ToString(objReader.GetValue(10));
                t1.mediaId = Convert.ToString(objReader.GetValue(11));
                t1.objectId = Convert.ToString(objReader.GetValue(12));
                t1.resultCode = Convert.ToString(objReader.GetValue(13));
                t1.resultDescription = Convert.ToString(objReader.GetValue(14));
                t1.sourceFileName = Convert.ToString(objReader.GetValue(15));
                // Convert.ToInt32 and Convert.ToDateTime throw on NULL in columns 0, 1, 16 and 23,
                // while the text columns turn NULL into an empty string. Any such throw leaves the
                // method with no list returned.
                t1.sourceLengthSeconds = Convert.ToInt32(objReader.GetValue(16));
                t1.status = Convert.ToString(objReader.GetValue(17));
                t1.transcodingJobId = Convert.ToString(objReader.GetValue(18));
                t1.watchFolderId = Convert.ToString(objReader.GetValue(19));
                t1.workspaceId = Convert.ToString(objReader.GetValue(20));
                // compass_video_id is always reset to 0 here and column 21 is skipped. Rows must
                // still supply 24 columns, because linkline and videoid come from positions 22 and
                // 23.
                t1.compass_video_id = 0;
                t1.linkline = Convert.ToString(objReader.GetValue(22));
                t1.videoid = Convert.ToInt32(objReader.GetValue(23));
                mylist.Add(t1);
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();

            // Returns an empty list, not null, when the procedure yields no rows.
            return mylist;
        }

        // modify db tve akamai access
        public void modify_db_tve_akamai_access(tve_akamai_access _tve_akamai_access)
        {

            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_tve_akamai_access";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _tve_akamai_access.id));
            // Same date rule as the callback write: a date_created left at its default makes the
            // send fail before the procedure runs.
            cm.Parameters.Add(new SqlParameter("@t1", _tve_akamai_access.date_created));
            cm.Parameters.Add(new SqlParameter("@t2", _tve_akamai_access.IP));
            cm.Parameters.Add(new SqlParameter("@t3", _tve_akamai_access.Info));
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get db tve akamai access
        public void get_db_tve_akamai_access(string mode, int parm1, int parm2, string parm3)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_tve_akamai_access";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();
            // Each row is converted into a new tve_akamai_access and appended at once. If a NULL
            // id or date throws partway, the rows appended before it stay in the list.
            while (objReader.Read())
            {
                tve_akamai_access t1 = new tve_akamai_access();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(1));
                t1.IP = Convert.ToString(objReader.GetValue(2));
                t1.Info = Convert.ToString(objReader.GetValue(3));
                // Rows are appended to the instance list, which is never cleared. Repeated calls
                // on the same Compass object accumulate results, including duplicates.
                tve_akamai_access_list.Add(t1);
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }


        // modify db tve akamai derivatives
        public void modify_db_tve_akamai_derivatives(tve_akamai_derivatives _tve_akamai_derivatives)
        {

            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_tve_akamai_derivatives";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _tve_akamai_derivatives.id));
            // @t1 carries tve_akamai_callback_id, the parent callback's id.
            cm.Parameters.Add(new SqlParameter("@t1", _tve_akamai_derivatives.tve_akamai_callback_id));
            cm.Parameters.Add(new SqlParameter("@t2", _tve_akamai_derivatives.date_created));
            cm.Parameters.Add(new SqlParameter("@t3", _tve_akamai_derivatives.audioBitRateKbps));
            cm.Parameters.Add(new SqlParameter("@t4", _tve_akamai_derivatives.frameHeight));
            cm.Parameters.Add(new SqlParameter("@t5", _tve_akamai_derivatives.frameWidth));
            cm.Parameters.Add(new SqlParameter("@t6", _tve_akamai_derivatives.path));
            cm.Parameters.Add(new SqlParameter("@t7", _tve_akamai_derivatives.videoBitRateKbps));
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get db tve akamai derivatives
        public void get_db_tve_akamai_derivatives(string mode, int parm1, int parm2, string parm3)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_tve_akamai_derivatives";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();
            // Rows are appended one by one, so a throw on a later row leaves the earlier rows in
            // db_tve_akamai_derivatives. A caller retrying after such a failure sees those rows
            // twice.
            while (objReader.Read())
            {
                tve_akamai_derivatives t1 = new tve_akamai_derivatives();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.tve_akamai_callback_id = Convert.ToInt32(objReader.GetValue(1));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(2));
                t1.audioBitRateKbps = Convert.ToString(objReader.GetValue(3));
                t1.frameHeight = Convert.ToString(objReader.GetValue(4));
                t1.frameWidth = Convert.ToString(objReader.GetValue(5));
                t1.path = Convert.ToString(objReader.GetValue(6));
                t1.videoBitRateKbps = Convert.ToString(objReader.GetValue(7));
                // These rows are also appended without clearing, so earlier results stay in
                // db_tve_akamai_derivatives.
                db_tve_akamai_derivatives.Add(t1);
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        /// <summary>
        /// Same two-field update as the tve variant, sent to wsp_update_akamai_callback_compass_id.
        /// </summary>
        public int update_db_tveverywhere_akamai_callback_compass_id(akamai_callback_video _akamai_callback_video)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_update_akamai_callback_compass_id";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _akamai_callback_video.id));
            cm.Parameters.Add(new SqlParameter("@t1", _akamai_callback_video.compass_video_id));
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
            // Always returns 0.
            return 0;
        }

        // modify db tveverywhere akamai callback
        public int modify_db_tveverywhere_akamai_callback(akamai_callback _akamai_callback)
        {
            // Same 21 inputs and @newId output as modify_db_tveverywhere_tve_akamai_callback, sent
            // to wsp_modify_akamai_callback. The same date_created rule applies.
            int ret = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_akamai_callback";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _akamai_callback.id));
            cm.Parameters.Add(new SqlParameter("@t1", _akamai_callback.date_created));
            cm.Parameters.Add(new SqlParameter("@t2", _akamai_callback.data_dump));
            cm.Parameters.Add(new SqlParameter("@t3", _akamai_callback.action));
            cm.Parameters.Add(new SqlParameter("@t4", _akamai_callback.collectionName));
            cm.Parameters.Add(new SqlParameter("@t5", _akamai_callback.deliveryBaseURL));
            cm.Parameters.Add(new SqlParameter("@t6", _akamai_callback.derivatives));
            cm.Parameters.Add(new SqlParameter("@t7", _akamai_callback.errorCode));
            cm.Parameters.Add(new SqlParameter("@t8", _akamai_callback.foreignID));
            cm.Parameters.Add(new SqlParameter("@t9", _akamai_callback.libraryID));
            cm.Parameters.Add(new SqlParameter("@t10", _akamai_callback.libraryName));
            cm.Parameters.Add(new SqlParameter("@t11", _akamai_callback.mediaId));
            cm.Parameters.Add(new SqlParameter("@t12", _akamai_callback.objectId));
            cm.Parameters.Add(new SqlParameter("@t13", _akamai_callback.resultCode));
            cm.Parameters.Add(new SqlParameter("@t14", _akamai_callback.resultDescription));
            cm.Parameters.Add(new SqlParameter("@t15", _akamai_callback.sourceFileName));
            cm.Parameters.Add(new SqlParameter("@t16", _akamai_callback.sourceLengthSeconds));
            cm.Parameters.Add(new SqlParameter("@t17", _akamai_callback.status));
            cm.Parameters.Add(new SqlParameter("@t18", _akamai_callback.transcodingJobId));
            cm.Parameters.Add(new SqlParameter("@t19", _akamai_callback.watchFolderId));
            cm.Parameters.Add(new SqlParameter("@t20", _akamai_callback.workspaceId));
            cm.Parameters.Add("@newId", SqlDbType.Int).Direction = ParameterDirection.Output;
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
            // The procedure must set @newId. This value is read after disposal, and the (int) cast
            // requires a non-null integer.
            ret = (int)cm.Parameters["@newId"].Value;
            return ret;
        }

        // get db tveverywhere akamai callback
        public List<akamai_callback_video> get_db_tveverywhere_akamai_callback(string mode, int parm1, int parm2, string parm3)
        {
            // Reads the same 24-column layout as get_db_tveverywhere_tve_akamai_callback, from
            // wsp_get_akamai_callback, and likewise returns a new list.
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_akamai_callback";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();

            List<akamai_callback_video> mylist = new List<Elsavel.Compass.akamai_callback_video>();

            while (objReader.Read())
            {
                akamai_callback_video t1 = new akamai_callback_video();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(1));
                t1.data_dump = Convert.ToString(objReader.GetValue(2));
                t1.action = Convert.ToString(objReader.GetValue(3));
                t1.collectionName = Convert.ToString(objReader.GetValue(4));
                t1.deliveryBaseURL = Convert.ToString(objReader.GetValue(5));
                t1.derivatives = Convert.ToString(objReader.GetValue(6));
                t1.errorCode = Convert.ToString(objReader.GetValue(7));
                t1.foreignID = Convert.ToString(objReader.GetValue(8));
                t1.libraryID = Convert.ToString(objReader.GetValue(9));
                t1.libraryName = Convert.ToString(objReader.GetValue(10));
                t1.mediaId = Convert.ToString(objReader.GetValue(11));
                t1.objectId = Convert.ToString(objReader.GetValue(12));
                t1.resultCode = Convert.ToString(objReader.GetValue(13));
                t1.resultDescription = Convert.ToString(objReader.GetValue(14));
                t1.sourceFileName = Convert.ToString(objReader.GetValue(15));
                t1.sourceLengthSeconds = Convert.ToInt32(objReader.GetValue(16));
                t1.status = Convert.ToString(objReader.GetValue(17));
                t1.transcodingJobId = Convert.ToString(objReader.GetValue(18));
                t1.watchFolderId = Convert.ToString(objReader.GetValue(19));
                t1.workspaceId = Convert.ToString(objReader.GetValue(20));
                // As in the tve variant, column 21 is ignored and compass_video_id starts at 0.
                t1.compass_video_id = 0;
                t1.linkline = Convert.ToString(objReader.GetValue(22));
                t1.videoid = Convert.ToInt32(objReader.GetValue(23));
                mylist.Add(t1);
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();

            return mylist;
        }

        // modify db akamai access
        public void modify_db_akamai_access(akamai_access _akamai_access)
        {

            // Sends the four access fields as @t0 to @t3. date_created must be set, for the same
            // range reason as in the callback write.
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_akamai_access";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _akamai_access.id));
            cm.Parameters.Add(new SqlParameter("@t1", _akamai_access.date_created));
            cm.Parameters.Add(new SqlParameter("@t2", _akamai_access.IP));
            cm.Parameters.Add(new SqlParameter("@t3", _akamai_access.Info));
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get db akamai access
        public void get_db_akamai_access(string mode, int parm1, int parm2, string parm3)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_akamai_access";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();
            while (objReader.Read())
            {
                akamai_access t1 = new akamai_access();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(1));
                t1.IP = Convert.ToString(objReader.GetValue(2));
                t1.Info = Convert.ToString(objReader.GetValue(3));
                // This appends to akamai_access_list without clearing it, so results build up
                // across calls.
                akamai_access_list.Add(t1);
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }


        // modify db akamai derivatives
        public void modify_db_akamai_derivatives(akamai_derivatives _akamai_derivatives)
        {

            // Sends the eight derivative fields as @t0 to @t7, with akamai_callback_id as @t1.
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_akamai_derivatives";
            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@t0", _akamai_derivatives.id));
            cm.Parameters.Add(new SqlParameter("@t1", _akamai_derivatives.akamai_callback_id));
            cm.Parameters.Add(new SqlParameter("@t2", _akamai_derivatives.date_created));
            cm.Parameters.Add(new SqlParameter("@t3", _akamai_derivatives.audioBitRateKbps));
            cm.Parameters.Add(new SqlParameter("@t4", _akamai_derivatives.frameHeight));
            cm.Parameters.Add(new SqlParameter("@t5", _akamai_derivatives.frameWidth));
            cm.Parameters.Add(new SqlParameter("@t6", _akamai_derivatives.path));
            cm.Parameters.Add(new SqlParameter("@t7", _akamai_derivatives.videoBitRateKbps));
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get db akamai derivatives
        public void get_db_akamai_derivatives(string mode, int parm1, int parm2, string parm3)
        {
            // Same layout as get_db_tve_akamai_derivatives, read from wsp_get_akamai_derivatives
            // and appended to db_akamai_derivatives.
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_akamai_derivatives";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();
            while (objReader.Read())
            {
                akamai_derivatives t1 = new akamai_derivatives();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.akamai_callback_id = Convert.ToInt32(objReader.GetValue(1));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(2));
                t1.audioBitRateKbps = Convert.ToString(objReader.GetValue(3));
                t1.frameHeight = Convert.ToString(objReader.GetValue(4));
                t1.frameWidth = Convert.ToString(objReader.GetValue(5));
                t1.path = Convert.ToString(objReader.GetValue(6));
                t1.videoBitRateKbps = Convert.ToString(objReader.GetValue(7));
                // This appends to db_akamai_derivatives without clearing it, so results build up
                // across calls.
                db_akamai_derivatives.Add(t1);
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }



        // video meta import
        // init
        public void init_db_EvleTra_video_meta_import(int record)
        {
            // record must be within 0..999. Strings are reset to empty rather than null so they
            // are sent as empty values, and all dates are reset to the current time.
            int i = record;
            // The array holds structs, so indexing it yields the element itself. These assignments
            // change the stored slot directly, with no copy to write back.
            db_EvleTra_video_meta_import[i].id = 0;
            db_EvleTra_video_meta_import[i].batch_identifier = "";
            db_EvleTra_video_meta_import[i].VIDEO_FILE_NAME = "";
            db_EvleTra_video_meta_import[i].CAPTION_FILE_NAME = "";
            db_EvleTra_video_meta_import[i].SHOW_TITLE = "";
            db_EvleTra_video_meta_import[i].SHOW_TITLE_KEY = "";
            db_EvleTra_video_meta_import[i].SEASON_NUMBER = 0;
            db_EvleTra_video_meta_import[i].EPISODE_YEAR = "";
            db_EvleTra_video_meta_import[i].EPISODE_NUMBER = 0;
            db_EvleTra_video_meta_import[i].EPISODE_TITLE = "";
            db_EvleTra_video_meta_import[i].EPISODE_SYNOPSIS = "";
            db_EvleTra_video_meta_import[i].DURATION = "";
            db_EvleTra_video_meta_import[i].RATING = "";
            db_EvleTra_video_meta_import[i].GENRE = "";
            db_EvleTra_video_meta_import[i].SUB_GENRE = "";
            db_EvleTra_video_meta_import[i].SUB_GENRE_TOPIC = "";
            db_EvleTra_video_meta_import[i].CATEGORY = "";
            db_EvleTra_video_meta_import[i].KEY_WORDS = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_1 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_2 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_3 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_4 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_5 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_6 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_7 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_8 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_9 = "";
            db_EvleTra_video_meta_import[i].AD_BREAK_10 = "";
            // Each DateTime.Now call is taken separately, so these five dates can differ by a few
            // ticks.
            db_EvleTra_video_meta_import[i].FIRST_AIR_DATE = System.DateTime.Now;
            // Setting all five dates keeps them inside the range of SqlDbType.DateTime, which
            // SqlParameter infers for DateTime values. Without this, an untouched date at
            // DateTime.MinValue would make modify_db_EvleTra_video_meta_import fail.
            db_EvleTra_video_meta_import[i].LAST_AIR_DATE = System.DateTime.Now;
            db_EvleTra_video_meta_import[i].LAST_RUN_1st_SEASON = System.DateTime.Now;
            db_EvleTra_video_meta_import[i].START_DATE = System.DateTime.Now;
            db_EvleTra_video_meta_import[i].END_DATE = System.DateTime.Now;
            db_EvleTra_video_meta_import[i].SUBSCRIPTION_TYPE = "";
            // The reset id of 0 is what the slot sends as @t0 unless the caller changes it.
            db_EvleTra_video_meta_import[i].Compass_video_id = 0;
            db_EvleTra_video_meta_import[i].Akamai_call_back_id = 0;
        }

        // modify
        public void modify_db_EvleTra_video_meta_import(int record)
        {
            // Sends the slot at record as it currently stands, so init and the field assignments
            // must happen before this call.
            int i = record;
            // Reads the slot's fields as each parameter is built. Changes made to the slot after
            // this call are not sent.
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_video_meta_import";
            cm.Parameters.Clear();
            // Parameter numbers follow field order: id is @t0, AD_BREAK_1 is @t17, FIRST_AIR_DATE
            // is @t27 and Akamai_call_back_id is @t34. The getter reads the same values back from
            // columns with the same numbers.
            cm.Parameters.Add(new SqlParameter("@t0", db_EvleTra_video_meta_import[i].id));
            cm.Parameters.Add(new SqlParameter("@t1", db_EvleTra_video_meta_import[i].batch_identifier));
            cm.Parameters.Add(new SqlParameter("@t2", db_EvleTra_video_meta_import[i].VIDEO_FILE_NAME));
            cm.Parameters.Add(new SqlParameter("@t3", db_EvleTra_video_meta_import[i].CAPTION_FILE_NAME));
            cm.Parameters.Add(new SqlParameter("@t4", db_EvleTra_video_meta_import[i].SHOW_TITLE));
            cm.Parameters.Add(new SqlParameter("@t5", db_EvleTra_video_meta_import[i].SHOW_TITLE_KEY));
            cm.Parameters.Add(new SqlParameter("@t6", db_EvleTra_video_meta_import[i].SEASON_NUMBER));
            cm.Parameters.Add(new SqlParameter("@t7", db_EvleTra_video_meta_import[i].EPISODE_YEAR));
            cm.Parameters.Add(new SqlParameter("@t8", db_EvleTra_video_meta_import[i].EPISODE_NUMBER));
            cm.Parameters.Add(new SqlParameter("@t9", db_EvleTra_video_meta_import[i].EPISODE_TITLE));
            cm.Parameters.Add(new SqlParameter("@t10", db_EvleTra_video_meta_import[i].EPISODE_SYNOPSIS));
            cm.Parameters.Add(new SqlParameter("@t11", db_EvleTra_video_meta_import[i].DURATION));
            cm.Parameters.Add(new SqlParameter("@t12", db_EvleTra_video_meta_import[i].RATING));
            cm.Parameters.Add(new SqlParameter("@t13", db_EvleTra_video_meta_import[i].GENRE));
            cm.Parameters.Add(new SqlParameter("@t14", db_EvleTra_video_meta_import[i].SUB_GENRE));
            // Parameters bind by name, so listing @t35 between @t14 and @t15 does not change which
            // procedure argument receives SUB_GENRE_TOPIC.
            cm.Parameters.Add(new SqlParameter("@t35", db_EvleTra_video_meta_import[i].SUB_GENRE_TOPIC));           
            cm.Parameters.Add(new SqlParameter("@t15", db_EvleTra_video_meta_import[i].CATEGORY));
            cm.Parameters.Add(new SqlParameter("@t16", db_EvleTra_video_meta_import[i].KEY_WORDS));
            cm.Parameters.Add(new SqlParameter("@t17", db_EvleTra_video_meta_import[i].AD_BREAK_1));
            cm.Parameters.Add(new SqlParameter("@t18", db_EvleTra_video_meta_import[i].AD_BREAK_2));
            cm.Parameters.Add(new SqlParameter("@t19", db_EvleTra_video_meta_import[i].AD_BREAK_3));
            cm.Parameters.Add(new SqlParameter("@t20", db_EvleTra_video_meta_import[i].AD_BREAK_4));
            cm.Parameters.Add(new SqlParameter("@t21", db_EvleTra_video_meta_import[i].AD_BREAK_5));
            cm.Parameters.Add(new SqlParameter("@t22", db_EvleTra_video_meta_import[i].AD_BREAK_6));
            cm.Parameters.Add(new SqlParameter("@t23", db_EvleTra_video_meta_import[i].AD_BREAK_7));
            cm.Parameters.Add(new SqlParameter("@t24", db_EvleTra_video_meta_import[i].AD_BREAK_8));
            cm.Parameters.Add(new SqlParameter("@t25", db_EvleTra_video_meta_import[i].AD_BREAK_9));
            cm.Parameters.Add(new SqlParameter("@t26", db_EvleTra_video_meta_import[i].AD_BREAK_10));
            cm.Parameters.Add(new SqlParameter("@t27", db_EvleTra_video_meta_import[i].FIRST_AIR_DATE));
            cm.Parameters.Add(new SqlParameter("@t28", db_EvleTra_video_meta_import[i].LAST_AIR_DATE));
            cm.Parameters.Add(new SqlParameter("@t29", db_EvleTra_video_meta_import[i].LAST_RUN_1st_SEASON));
            cm.Parameters.Add(new SqlParameter("@t30", db_EvleTra_video_meta_import[i].START_DATE));
            cm.Parameters.Add(new SqlParameter("@t31", db_EvleTra_video_meta_import[i].END_DATE));
            cm.Parameters.Add(new SqlParameter("@t32", db_EvleTra_video_meta_import[i].SUBSCRIPTION_TYPE));
            cm.Parameters.Add(new SqlParameter("@t33", db_EvleTra_video_meta_import[i].Compass_video_id));
            cm.Parameters.Add(new SqlParameter("@t34", db_EvleTra_video_meta_import[i].Akamai_call_back_id));
            // 10,000,000 seconds is about 115.7 days.
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        // get
        public List<EvleTra_video_meta_import> get_db_EvleTra_video_meta_import(string mode, int parm1, int parm2, string parm3)
        {
            // Builds a new object per row and returns all of them. i only feeds
            // db_EvleTra_video_meta_import_count.
            List<EvleTra_video_meta_import> ret = new List<EvleTra_video_meta_import>();
            int i = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_video_meta_import";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));

            SqlDataReader dr = cm.ExecuteReader();
            while (dr.Read())
            {
                EvleTra_video_meta_import _EvleTra_video_meta_import = new Elsavel.Compass.EvleTra_video_meta_import();
                _EvleTra_video_meta_import.id = Convert.ToInt32(dr.GetValue(0));
                // GetValue(n).ToString() on a NULL column returns an empty string, because
                // DBNull.ToString yields String.Empty. These text fields are never null.
                _EvleTra_video_meta_import.batch_identifier = dr.GetValue(1).ToString();
                _EvleTra_video_meta_import.VIDEO_FILE_NAME = dr.GetValue(2).ToString();
                _EvleTra_video_meta_import.CAPTION_FILE_NAME = dr.GetValue(3).ToString();
                _EvleTra_video_meta_import.SHOW_TITLE = dr.GetValue(4).ToString();
                _EvleTra_video_meta_import.SHOW_TITLE_KEY = dr.GetValue(5).ToString();
                // Integer and date columns go through ToInt(0) and ToDate() on the raw value
                // before Convert, unlike the other getters, which apply Convert directly.
                _EvleTra_video_meta_import.SEASON_NUMBER = Convert.ToInt32(dr.GetValue(6).ToInt(0));
                _EvleTra_video_meta_import.EPISODE_YEAR = dr.GetValue(7).ToString();
                _EvleTra_video_meta_import.EPISODE_NUMBER = Convert.ToInt32(dr.GetValue(8).ToInt(0));
                _EvleTra_video_meta_import.EPISODE_TITLE = dr.GetValue(9).ToString();
                _EvleTra_video_meta_import.EPISODE_SYNOPSIS = dr.GetValue(10).ToString();
                _EvleTra_video_meta_import.DURATION = dr.GetValue(11).ToString();
                _EvleTra_video_meta_import.RATING = dr.GetValue(12).ToString();
                _EvleTra_video_meta_import.GENRE = dr.GetValue(13).ToString();
                _EvleTra_video_meta_import.SUB_GENRE = dr.GetValue(14).ToString();
                _EvleTra_video_meta_import.CATEGORY = dr.GetValue(15).ToString();
                _EvleTra_video_meta_import.KEY_WORDS = dr.GetValue(16).ToString();
                _EvleTra_video_meta_import.AD_BREAK_1 = dr.GetValue(17).ToString();
                _EvleTra_video_meta_import.AD_BREAK_2 = dr.GetValue(18).ToString();
                _EvleTra_video_meta_import.AD_BREAK_3 = dr.GetValue(19).ToString();
                _EvleTra_video_meta_import.AD_BREAK_4 = dr.GetValue(20).ToString();
                _EvleTra_video_meta_import.AD_BREAK_5 = dr.GetValue(21).ToString();
                _EvleTra_video_meta_import.AD_BREAK_6 = dr.GetValue(22).ToString();
                _EvleTra_video_meta_import.AD_BREAK_7 = dr.GetValue(23).ToString();
                _EvleTra_video_meta_import.AD_BREAK_8 = dr.GetValue(24).ToString();
                _EvleTra_video_meta_import.AD_BREAK_9 = dr.GetValue(25).ToString();
                _EvleTra_video_meta_import.AD_BREAK_10 = dr.GetValue(26).ToString();
                _EvleTra_video_meta_import.FIRST_AIR_DATE = Convert.ToDateTime(dr.GetValue(27).ToDate());
                _EvleTra_video_meta_import.LAST_AIR_DATE = Convert.ToDateTime(dr.GetValue(28).ToDate());
                _EvleTra_video_meta_import.LAST_RUN_1st_SEASON = Convert.ToDateTime(dr.GetValue(29).ToDate());
                _EvleTra_video_meta_import.START_DATE = Convert.ToDateTime(dr.GetValue(30).ToDate());
                _EvleTra_video_meta_import.END_DATE = Convert.ToDateTime(dr.GetValue(31).ToDate());
                _EvleTra_video_meta_import.SUBSCRIPTION_TYPE = dr.GetValue(32).ToString();
                _EvleTra_video_meta_import.Compass_video_id = Convert.ToInt32(dr.GetValue(33).ToInt(0));
                _EvleTra_video_meta_import.Akamai_call_back_id = Convert.ToInt32(dr.GetValue(34).ToInt(0));
                // The read order differs from the write order. SUB_GENRE_TOPIC is column 35 on
                // reads, and PRODUCER_NAME (36) comes before PRODUCER_CODE (37).
                _EvleTra_video_meta_import.SUB_GENRE_TOPIC= dr.GetValue(35).ToString();
                _EvleTra_video_meta_import.PRODUCER_NAME = dr.GetValue(36).ToString();
                _EvleTra_video_meta_import.PRODUCER_CODE = Convert.ToInt32(dr.GetValue(37).ToInt(0));


                ret.Add(_EvleTra_video_meta_import);
                i++;
                // The count is clamped at 1000, but the returned list keeps every row. For 1,200
                // rows, the list holds 1,200 and the count field shows 1000.
                if (i > 1000)
                {
                    i = 1000;
                }
            }
            // Only this count field is updated. The fixed-size
            // db_EvleTra_video_meta_import array is not filled by this read.
            db_EvleTra_video_meta_import_count = i;
            dr.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
            // The caller owns the returned list, and nothing on the Compass object keeps a
            // reference to it.
            return ret;
        }



        /// <summary>
        /// Writes one access-log entry. Like the other write methods, it returns nothing and
        /// reports a failure only by throwing.
        /// </summary>
        public void modify_user_access_log(user_access_log _user_access_log)
        {

            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_modify_user_access_log";
            cm.Parameters.Clear();
            // All ten log fields are passed positionally as @t0..@t9. Null strings are left for
            // the procedure to handle.
            cm.Parameters.Add(new SqlParameter("@t0", _user_access_log.id));
            // date_created follows the same rule as the other writes: a default DateTime makes the
            // send fail before the procedure runs.
            cm.Parameters.Add(new SqlParameter("@t1", _user_access_log.date_created));
            cm.Parameters.Add(new SqlParameter("@t2", _user_access_log.action));
            cm.Parameters.Add(new SqlParameter("@t3", _user_access_log.user_ref_id));
            cm.Parameters.Add(new SqlParameter("@t4", _user_access_log.compass_user_id));
            cm.Parameters.Add(new SqlParameter("@t5", _user_access_log.page_url));
            cm.Parameters.Add(new SqlParameter("@t6", _user_access_log.action_performed));
            cm.Parameters.Add(new SqlParameter("@t7", _user_access_log.reference_type));
            cm.Parameters.Add(new SqlParameter("@t8", _user_access_log.reference_pagedata));
            cm.Parameters.Add(new SqlParameter("@t9", _user_access_log.reference_id));
            cm.CommandTimeout = 10000000;
            cm.ExecuteNonQuery();
            cm.Dispose();
            cn.Close();
            cn.Dispose();
        }

        /// <summary>
        /// Builds and returns a new list on each call. mode and the parm values go to
        /// wsp_get_user_access_log unchanged.
        /// </summary>
        public List<user_access_log> get_user_access_log(string mode, int parm1, int parm2, string parm3)
        {
            int idx = 0;
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get("ConnectionString");
            SqlCommand cm = new SqlCommand();
            cm.Connection = cn;
            cn.Open();
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "wsp_get_user_access_log";

            cm.Parameters.Clear();
            cm.Parameters.Add(new SqlParameter("@mode", mode));
            cm.Parameters.Add(new SqlParameter("@parm1", parm1));
            cm.Parameters.Add(new SqlParameter("@parm2", parm2));
            cm.Parameters.Add(new SqlParameter("@parm3", parm3));
            SqlDataReader objReader = cm.ExecuteReader();

            List<user_access_log> mylist = new List<Elsavel.Compass.user_access_log>();

            while (objReader.Read())
            {
                user_access_log t1 = new user_access_log();
                t1.id = Convert.ToInt32(objReader.GetValue(0));
                t1.date_created = Convert.ToDateTime(objReader.GetValue(1));
                t1.action = Convert.ToString(objReader.GetValue(2));
                t1.user_ref_id = Convert.ToString(objReader.GetValue(3));
                // compass_user_id, reference_pagedata and reference_id use Convert.ToInt32, so a
                // NULL in column 4, 8 or 9 throws and no list is returned.
                t1.compass_user_id = Convert.ToInt32(objReader.GetValue(4));
                t1.page_url = Convert.ToString(objReader.GetValue(5));
                t1.action_performed = Convert.ToString(objReader.GetValue(6));
                t1.reference_type = Convert.ToString(objReader.GetValue(7));
                t1.reference_pagedata = Convert.ToInt32(objReader.GetValue(8));
                t1.reference_id = Convert.ToInt32(objReader.GetValue(9));

                mylist.Add(t1);
                idx++;
                // idx is clamped but never read again. Callers rely only on the returned list.
                if (idx > 1000) idx = 1000;
            }
            objReader.Close();
            cm.Dispose();
            cn.Close();
            cn.Dispose();

            return mylist;
        }




    }

}
