/*
 * Reads a comma-separated field description file and matches each described field to a free column
 * of the stories table. It then writes to the page the SQL that registers those fields as an edit
 * form: Info rows, an InfoTypes row, a multi-operation modify procedure, permission rows, and
 * insert and update procedures. It also writes C# entity and data-access source files for the type
 * into the Generated folder. Page_Load builds the folder paths and calls build, which reads the
 * file through readInputFile, fills the parallel info and input arrays, emits each SQL block in
 * turn, and finally calls generateSprocs, generateEntityFile and generateDbFile. The first input
 * line is a header for the whole type: its name becomes the class and procedure name, and its
 * length field becomes the type number.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using Elsavel.Data;


namespace Elsavel
{
    /// <summary>
    /// All state lives in instance fields. A new page instance serves each request, and Page_Load
    /// runs build every time, so nothing carries over between runs.
    /// </summary>
    public class Compass_Info_Entry_Builder : System.Web.UI.Page
    {
        protected HtmlForm form1;

        /// <summary>
        /// When true, build and generateSprocs also pass the generated statements to db.Execute and
        /// db.Admin.DropSproc instead of only writing them to the response.
        /// </summary>
        private Boolean generate_info_type_db_entries = false;
        /// <summary>
        /// Prepended to the type name in procedure names and in the InfoTypes title. The generated
        /// SQL and the generated Db file both read it, so the procedure names they use stay in
        /// step.
        /// </summary>
        private string project_prefix = "";

        /// <summary>
        /// Parallel to input by index: info[i] is built from input[i]. Index 0 is the header line,
        /// so field rows are 1 through info_count. The array has 500 entries, and a field line past
        /// that fails in readInputFile.
        /// </summary>
        public Info[] info = new Info[500];
        /// <summary>
        /// Number of field rows without the header, always input_count - 1.
        /// </summary>
        public int info_count = 0;
        /// <summary>
        /// Parsed file lines other than related lines, in file order, header first.
        /// </summary>
        public Input[] input = new Input[500];
        public int input_count = 0;

        /// <summary>
        /// Lowercased header name, used only in the note that tells where to save the SQL.
        /// </summary>
        string class_name = "";
        Database db = new Database(null, null);

        /// <summary>
        /// Column structure of the stories table. Its per-column used and priority values drive the
        /// column matching in build, and used marks persist from one field to the next.
        /// </summary>
        Compass compass = new Compass();
        /// <summary>
        /// Column structure of the info table, used only to write the column lists of the Info
        /// inserts.
        /// </summary>
        Compass compass1 = new Compass();
        /// <summary>
        /// Set in Page_Load before build runs; the generate methods read the Generated folder from
        /// it.
        /// </summary>
        private Paths path = null;
        /// <summary>
        /// Related lines from the input file in file order; build writes each as an also-see Info
        /// row.
        /// </summary>
        private List<Related> related = new List<Related>();
        /// <summary>
        /// Next unique_name handed out by readRelated, so related entries are numbered 0, 1, 2 in
        /// file order.
        /// </summary>
        private int related_count = 0;

        /// <summary>
        /// Folder layout under the application root. Constructing it creates the data, SQL and
        /// Generated folders when they are absent, so the later writes into Generated have a folder
        /// to go to. The Config folder holding input.txt is not created here.
        /// </summary>
        private class Paths {
            public string Root { get; private set; }
            public string Generator { get; private set; }
            public string Config { get; private set; }
            public string ElsavelData { get; private set; }
            public string ElsavelDataSQL { get; private set; }
            public string Generated { get; private set; }
            public string InfoFile { get; private set; }
            public Paths(string root) {
                Root = root;
                Generator = Path.Combine(root, "_Generator");
                Config = Path.Combine(Generator, "Compass_Info_Entry_Builder");
                InfoFile = Path.Combine(Config, "input.txt");

                ElsavelData = Path.Combine(root, @"_Code\Elsavel.Data");
                ElsavelDataSQL = Path.Combine(root, @"_Code\Elsavel.Data\SQL");
                Generated = Path.Combine(ElsavelData, "Generated");
                
                if (!Directory.Exists(ElsavelData))
                    Directory.CreateDirectory(ElsavelData);
                if (!Directory.Exists(ElsavelDataSQL))
                    Directory.CreateDirectory(ElsavelDataSQL);
                if (!Directory.Exists(Generated))
                    Directory.CreateDirectory(Generated);
            }
        };

        /// <summary>
        /// One related line from the input file. build writes it as an also-see Info row, with
        /// child_type as the graphic value and unique_name as the unique name.
        /// </summary>
        private class Related {
            public int parent_type;
            public int child_type;
            /// <summary>
            /// Position of this entry among the related lines, starting at 0. It is also the index
            /// placed inside sproc_call.
            /// </summary>
            public int unique_name;
            /// <summary>
            /// 3 when the line ends in req, otherwise 0. It is written as the last value of the
            /// Info row.
            /// </summary>
            public int required;
            public string title;
            /// <summary>
            /// Text stored in the Info row's data column: a quoted call expression with unique_name
            /// placed in both {0} slots. The single quotes are doubled because this text is itself
            /// placed inside a single-quoted SQL literal. For example, unique_name 2 puts 2 in both
            /// argument positions.
            /// </summary>
            public string sproc_call {
                get {
                    return StringExtensions.Plug("\"{{Call sp_get_related_story_data (''\" & db_edit_data_value - 1 & \"'',''\" & process_id " +
                        "& \"'',''\" & \"{0}\" & \"'',''\" & \"{0}\" & \"'')}}\"", unique_name);
                }
            }
        };

        /// <summary>
        /// Values for one Info table row. The field inserts write type through convertreturns in
        /// declaration order. name goes only to generateSprocs, and ConversionMethod is read only
        /// by generateDbFile.
        /// </summary>
        public struct Info
        {
            public string name;
            public int length;
            /// <summary>
            /// Type number of the edit form. Every entry gets the header's length value, and the
            /// Info rows store it plus one.
            /// </summary>
            public int type;
            /// <summary>
            /// Display group. Field rows use index + 3 because groups 1 to 3 belong to the get sp,
            /// modify_sp and Number_Fields rows.
            /// </summary>
            public int grouping;

            public string Title;
            public string Data;
            public string ApplicationFieldName;
            public string Graphic;
            public string Unique_Name;
            public string EditType;
            public int NumberRows;
            public int NumberColumns;
            public int FormType;
            public int ColSpanTitle;
            public int ColSpanData;
            public int EditField;
            /// <summary>
            /// Receives Input.required (3, 2 or 0) and is written as the last Info column.
            /// </summary>
            public int convertreturns;
            /// <summary>
            /// Name of the conversion call pasted after row[...] in the generated ToX method, for
            /// example ToInt().
            /// </summary>
            public string ConversionMethod;
            public string DatabaseType;
        };

        /// <summary>
        /// One field line from the input file, as parsed by readField.
        /// </summary>
        public struct Input
        {
            public string name;
            public string type;
            /// <summary>
            /// Column size wanted. String fields only match varchar columns at least this long. In
            /// the header row this value is the type number instead.
            /// </summary>
            public int length;
            /// <summary>
            /// Width of the edit box, copied to Info.EditField.
            /// </summary>
            public int arrayLength;
            /// <summary>
            /// GUI type. build picks the edit settings by its lowercase prefix.
            /// </summary>
            public string field_type;
            /// <summary>
            /// Set by the column match. varchar columns give data_type(length), such as
            /// varchar(255); other columns give the bare data_type. It stays null when nothing
            /// matched.
            /// </summary>
            public string db_type;
            public string Label;
            /// <summary>
            /// Read from the file only for select fields.
            /// </summary>
            public string UniqueName;
            /// <summary>
            /// Column named explicitly in the file. It is an empty string when absent, which
            /// disables the explicit-name test in matching.
            /// </summary>
            public string db_field_name;
            public int required;
        };
     
        /// <summary>
        /// Server.MapPath("~") gives the physical root for Paths. Any exception stops generation at
        /// that point and is appended to the page after the output already written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            path = new Paths(Server.MapPath("~"));

            try
            {
                build();
            }
            catch( Exception ex)
            {
                Response.Write("<br>" + ex);
            }
        }

        /// <summary>
        /// Order matters here. Both table structures must be loaded before matching, and every info
        /// entry must be filled before SQL is written, because the fixed rows use info_count and
        /// related.Count.
        /// </summary>
        private void build()
        {

            compass.Get_Compass_Table_Structure("stories");
            compass1.Get_Compass_Table_Structure("info");
            readInputFile(path.InfoFile);

            // If the file had no readable field line, input[0] is a default struct, and its null
            // name throws here; Page_Load reports it.
            class_name = input[0].name.ToString().ToLower();


            // Includes the header row at index 0, which goes through the same matching as the
            // fields.
            for (int xx = 0; xx < input_count; xx++)
            {
                // Every entry takes the header's length as its type number. For example, a header
                // length of 40 gives type 40 here and 41 in the Info rows.
                info[xx].type = input[0].length;
                // Row 1 gets group 4, row 2 gets group 5, and so on after the three fixed rows.
                info[xx].grouping = xx + 3;
                info[xx].name = input[xx].name;
                // Label is null when the line has only five values, so the name is shown instead.
                info[xx].Title = input[xx].Label ?? input[xx].name;
                // Each field-type branch below assigns Unique_Name again, so this value survives
                // only when field_type matches none of them.
                if (input[xx].UniqueName.IsSet())
                    info[xx].Unique_Name = input[xx].UniqueName;

                info[xx].convertreturns = input[xx].required;

                // Up to three passes over the stories columns, where pass lp admits columns whose
                // priority equals lp. Within a pass, each column is tested in order: first against
                // the explicit db_field_name (even if already used), then as an unused same-named
                // column, then as an unused varchar of this priority at least input length long.
                // The first column passing any test wins, so an eligible priority column listed
                // before a same-named column is taken first.
                if( input[xx].type.ToLower() == "string" )
                {
                    for (int lp = 1; lp <= 3; lp++)
                    {
                        for (int x = 0; x < compass.table_structure_count; x++)
                        {

                            if (input[xx].db_field_name.ToLower().Length > 0 &&
                                input[xx].db_field_name.ToLower() == compass.table_structure[x].column_name.ToLower())
                            {
                                // Marks the column as taken so later fields skip it in the name
                                // and priority tests. The explicit-name test does not check this
                                // flag.
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                // For example, a varchar column of length 255 gives varchar(255).
                                input[xx].db_type = StringExtensions.Plug("{0}({1})", compass.table_structure[x].data_type, compass.table_structure[x].length);
                                // Setting x to the count ends the column scan. Setting lp to 4
                                // makes the pass loop's lp <= 3 test fail after its increment, so
                                // matching stops at the first hit.
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].column_name.ToLower() == input[xx].name.ToLower() && compass.table_structure[x].used == 0)
                            {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = StringExtensions.Plug("{0}({1})", compass.table_structure[x].data_type, compass.table_structure[x].length);
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].priority == lp)
                            {

                                // The length test keeps a field of length 50 out of a varchar(20)
                                // column.
                                if (compass.table_structure[x].data_type.StartsWith("varchar") &&
                                    compass.table_structure[x].length >= input[xx].length &&
                                    compass.table_structure[x].used == 0)
                                {

                                    compass.table_structure[x].used = 1;
                                    info[xx].Data = compass.table_structure[x].column_name;
                                    info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                    input[xx].db_type = StringExtensions.Plug("{0}({1})", compass.table_structure[x].data_type, compass.table_structure[x].length);
                                    x = compass.table_structure_count;
                                    lp = 4;
                                }
                            }
                        }
                    }

                }
                else if (input[xx].type.ToLower() == "int" )
                {
                    // Same three-pass matching as strings. Here the priority test needs an unused
                    // column whose type starts with int, with no length check, and db_type is the
                    // bare data type.
                    for (int lp = 1; lp <= 3; lp++)
                    {
                        for (int x = 0; x < compass.table_structure_count; x++)
                        {
                            if (input[xx].db_field_name.ToLower().Length > 0 &&
                                input[xx].db_field_name.ToLower() == compass.table_structure[x].column_name.ToLower())
                            {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].column_name.ToLower() == input[xx].name.ToLower() && compass.table_structure[x].used == 0)
                            {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].priority == lp)
                            {
                                if (compass.table_structure[x].data_type.StartsWith("int") &&
                                    compass.table_structure[x].used == 0)
                                {
                                    compass.table_structure[x].used = 1;
                                    info[xx].Data = compass.table_structure[x].column_name;
                                    info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                    input[xx].db_type = compass.table_structure[x].data_type;
                                    x = compass.table_structure_count;
                                    lp = 4;
                                }
                            }
                        }
                    }

                }
                else if (input[xx].type.ToLower() == "double")
                {
                    // Double fields take columns whose type starts with real in the priority test.
                    for (int lp = 1; lp <= 3; lp++)
                    {
                        for (int x = 0; x < compass.table_structure_count; x++)
                        {
                            if (input[xx].db_field_name.ToLower().Length > 0 &&
                                input[xx].db_field_name.ToLower() == compass.table_structure[x].column_name.ToLower()) {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            }

                            else if (compass.table_structure[x].column_name.ToLower() == input[xx].name.ToLower() && compass.table_structure[x].used == 0)
                            {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].priority == lp)
                            {
                                if (compass.table_structure[x].data_type.StartsWith("real") &&
                                    compass.table_structure[x].used == 0)
                                {
                                    compass.table_structure[x].used = 1;
                                    info[xx].Data = compass.table_structure[x].column_name;
                                    info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                    input[xx].db_type = compass.table_structure[x].data_type;
                                    x = compass.table_structure_count;
                                    lp = 4;
                                }
                            }
                        }
                    }

                }
                else if (input[xx].type.ToLower() == "date")
                {
                    // Date fields take columns whose type starts with date in the priority test,
                    // so datetime columns qualify too.
                    for (int lp = 1; lp <= 3; lp++)
                    {
                        for (int x = 0; x < compass.table_structure_count; x++)
                        {
                            if (input[xx].db_field_name.ToLower().Length > 0 && 
                                input[xx].db_field_name.ToLower() == compass.table_structure[x].column_name.ToLower()) {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            } else if (compass.table_structure[x].column_name.ToLower() == input[xx].name.ToLower() && compass.table_structure[x].used == 0)
                            {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].priority == lp)
                            {
                                if (compass.table_structure[x].data_type.StartsWith("date") &&
                                    compass.table_structure[x].used == 0)
                                {
                                    compass.table_structure[x].used = 1;
                                    info[xx].Data = compass.table_structure[x].column_name;
                                    info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                    input[xx].db_type = compass.table_structure[x].data_type;
                                    x = compass.table_structure_count;
                                    lp = 4;
                                }
                            }
                        }
                    }

                }
                else if (input[xx].type.ToLower() == "text")
                {
                    // Text fields take columns whose type starts with text in the priority test.
                    for (int lp = 1; lp <= 3; lp++)
                    {
                        for (int x = 0; x < compass.table_structure_count; x++)
                        {
                            if (input[xx].db_field_name.ToLower().Length > 0 &&
                                input[xx].db_field_name.ToLower() == compass.table_structure[x].column_name.ToLower()) {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                                               }
                            else if (compass.table_structure[x].column_name.ToLower() == input[xx].name.ToLower() && compass.table_structure[x].used == 0)
                            {
                                compass.table_structure[x].used = 1;
                                info[xx].Data = compass.table_structure[x].column_name;
                                info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                input[xx].db_type = compass.table_structure[x].data_type;
                                x = compass.table_structure_count;
                                lp = 4;
                            }
                            else if (compass.table_structure[x].priority == lp)
                            {
                                if (compass.table_structure[x].data_type.StartsWith("text") &&
                                    compass.table_structure[x].used == 0)
                                {
                                    // Echoes each priority-based text match so the chosen column
                                    // and its priority show in the output.
                                    Response.Write("<BR>Match Table Text " + compass.table_structure[x].column_name + " " + compass.table_structure[x].priority.ToString());
                                    compass.table_structure[x].used = 1;
                                    info[xx].Data = compass.table_structure[x].column_name;
                                    info[xx].ApplicationFieldName = compass.table_structure[x].column_name;
                                    input[xx].db_type = compass.table_structure[x].data_type;
                                    x = compass.table_structure_count;
                                    lp = 4;

                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other type gets no column, leaving Data, ApplicationFieldName and
                    // db_type null. Row 0, the header, is not reported.
                    if( xx > 0) Response.Write("<BR>NO Match for field " + input[xx].name.ToString());
                }

                // Edit settings are chosen by lowercase prefix of the GUI type. A field_type
                // matching no branch keeps null Graphic, Unique_Name and EditType, and zero sizes.
                if( input[xx].field_type.ToLower().StartsWith( "list" ) )
                {
                      info[xx].Graphic = "0";
                      info[xx].Unique_Name = "0";
                      info[xx].EditType = input[xx].field_type;
                      info[xx].NumberRows = 1;
                      info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("radio"))
                {
                    info[xx].Graphic = "Yes";
                    info[xx].Unique_Name = "No";
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("select"))
                {
                    // A select with a UniqueName from the file keeps it as its unique name, with
                    // Graphic 0. Without one, it gets the fixed option text 1,Yes,2,No and
                    // UseData.
                    if (input[xx].UniqueName.IsSet()) {
                        info[xx].Unique_Name = input[xx].UniqueName;
                        info[xx].Graphic = "0";
                    }
                    else
                    {
                        info[xx].Graphic = "1,Yes,2,No";
                        info[xx].Unique_Name = "UseData";
                    }
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("alsosee"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "0";
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("text"))
                {
                    info[xx].Graphic = "0";
                    // The id field gets Unique_Name 0 and every other text field gets Usedata. If
                    // the comparison throws, Usedata is used.
                    try
                    {
                        if (input[xx].name.ToLower() == "id")
                            info[xx].Unique_Name = "0";
                        else
                            info[xx].Unique_Name = "Usedata";
                    }
                    catch { 
                        info[xx].Unique_Name = "Usedata"; 
                    }

                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("wysiwyg"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "simple";
                    info[xx].EditType = input[xx].field_type;
                    // The wysiwyg editor gets 700 by 700 instead of the 1 by 60 used by most
                    // types.
                    info[xx].NumberRows = 700;
                    info[xx].NumberColumns = 700;
                }
                else if (input[xx].field_type.ToLower().StartsWith("grid"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "0";
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("date"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "0";
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("datetime"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "0";
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 1;
                    info[xx].NumberColumns = 60;
                }
                else if (input[xx].field_type.ToLower().StartsWith("checkbox"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "1";
                    info[xx].EditType = input[xx].field_type;
                    // Checkboxes use Unique_Name 1 and a size of 0 rows by 1 column.
                    info[xx].NumberRows = 0;
                    info[xx].NumberColumns = 1;
                }
                else if (input[xx].field_type.ToLower().StartsWith("upload"))
                {
                    info[xx].Graphic = "0";
                    info[xx].Unique_Name = "0";
                    info[xx].EditType = input[xx].field_type;
                    info[xx].NumberRows = 0;
                    info[xx].NumberColumns = 0;
                }

                // Layout values shared by every entry, whatever its type.
                info[xx].FormType = 2;
                info[xx].ColSpanTitle = 1;
                info[xx].ColSpanData = 8;
                info[xx].EditField = input[xx].arrayLength;

            }

            // setup conversions to be used
            for (int xx = 1; xx < input_count; xx++)
            {
                // Starts at 1 because the header row needs no conversion. The method name is
                // stored as text and later pasted after row[...] in generated code. A type outside
                // this list writes a warning and leaves ConversionMethod null.
                if (input[xx].type.ToLower() == "int")
                    info[xx].ConversionMethod = "ToInt()";
                else if (input[xx].type.ToLower() == "double")
                {
                    info[xx].ConversionMethod = "ToDouble()";
                }
                else if (input[xx].type.ToLower().EqualsAny("string", "text"))
                {
                    info[xx].ConversionMethod = "ToString()";
                }
                else if (input[xx].type.ToLower() == "float")
                {
                    info[xx].ConversionMethod = "ToDouble()";
                }
                else if (input[xx].type.ToLower() == "bool")
                {
                    info[xx].ConversionMethod = "ToBoolean()";
                }
                else if (input[xx].type.ToLower().EqualsAny("datetime", "date"))
                {
                    info[xx].ConversionMethod = "ToDate()";
                }
                else
                    Response.Write(" **** Unknown type when setting conversion *** <BR>");        
            }
         
            // basic output for record keeping
            Response.Write("--****************** Database Calls *****************************<BR>");
            // The suggested file name joins the lowercased header name and the type number. For
            // example, header Event with type 40 gives event_40.sql.
            Response.Write("<br><br>--****************** New methods save under sql/" + class_name + "_" + info[0].type.ToString() + ".sql *****************************<BR>");
             
            Response.Write("--****************** Insert for the <em>Info</em> table records *****************************<BR>");

            // SQL: delete
            string deleteInfoSQL = StringExtensions.Plug("DELETE FROM Info WHERE type = {0}", info[0].type + 1);
            // Removes earlier Info rows for this type so the inserts below can be run again. It
            // uses type + 1, the same number the inserts write.
            Response.Write(deleteInfoSQL);
            Response.Write("<br><br>");

            // Counts the Info rows emitted so far. It also supplies the group number of the
            // related and also-see rows.
            int total_num = 0;

            // Collects every Info insert so the whole block can be written once and, when enabled,
            // executed as one batch.
            string output = "";

            // add the first three records
            for (int x = 1; x <= 3; x++)
            {
                output += "INSERT INTO Info <br>(";
                // Column list from the info table structure, starting at index 1, so its first
                // column gets no value from these inserts.
                for (int xx = 1; xx < compass1.table_structure_count; xx++)
                {
                    output += "[" + compass1.table_structure[xx].column_name + "]";

                    if (xx < compass1.table_structure_count - 1)
                        output += ",";
                }
                output += ")<br>VALUES (";
                // Row 1 holds the get procedure call expression. The type values of info[1]
                // through info[3] all equal the header's type, so each fixed row gets type + 1.
                if (x == 1)
                {
                    output += (info[x].type + 1).ToString() + ",";
                    output += "1,'get sp',";
                    output += "'\"{Call sp_get_story_data (''\" & process_id & \"'')}\"',";
                    output += "'get_sp',0,0,'Grid',1,10,2,1,1,1,0";
                }
                if (x == 2)
                {
                    output += (info[x].type + 1).ToString() + ",";
                    output += "2,";
                    output += "'modify_sp',";
                    // The modify call passes one local_data(n) value per input row, for n from 0
                    // to input_count - 1, each wrapped in doubled quotes for the SQL literal.
                    output += "'\"{Call wsp_modify_compass_" + project_prefix + input[0].name + "(";
                    for (int xx = 0; xx < input_count; xx++)
                    {
                        output += "''\" & local_data(" + xx.ToString() + ") & \"''";
                        if (xx < input_count - 1)
                            output += ",";
                    }
                    output += ")}\"',";
                    output += "'wsp_modify_compass_" + project_prefix + input[0].name + "',";
                    // An autobuild header stores info_count + 1 and 'build' in the two columns
                    // that are otherwise 0.
                    if (input[0].field_type.ToLower() == "autobuild")
                    {
                        output += (info_count + 1).ToString() + ",";
                        output += "'build',";
                    }
                    else
                    {
                        output += "0,0,";
                    }
                    output += "'Grid',1,10,2,1,1,1,0";
                }
                if (x == 3)
                {
                    output += (info[x].type + 1).ToString() + ",";
                    output += "3,";
                    output += "'Number_Fields',";
                    // Number_Fields counts field rows plus related rows. For example, 10 fields
                    // and 2 related lines give '12'. The also-see rows added from relatedNum are
                    // not counted.
                    output += "'" + (info_count + related.Count).ToString() + "',";
                    output += "'Number_Fields',0,0,'Grid',1,10,2,1,1,1,0";
                }

                output += ")<BR>";
                total_num++;
            }


            // add the input records


            for (int x = 1; x <= info_count; x++)
            {
                // One insert per field row, skipping the header at index 0. Values follow the Info
                // struct order from type to convertreturns.
                output += "insert into Info<br> (";
                for (int xx = 1; xx < compass1.table_structure_count; xx++)
                {
                    output += "[" + compass1.table_structure[xx].column_name + "]";

                    if (xx < compass1.table_structure_count - 1)
                        output += ",";
                }
                output += ")<BR>Values (";


                // A null string field, such as Data for an unmatched field, makes ToString throw.
                // The message is written, and the row is closed with only the values appended
                // before the failure.
                try
                {
                    output += (info[x].type + 1).ToString() + ",";          // type
                    output += info[x].grouping.ToString() + ",";            // grouping
                    output += "'" + info[x].Title.ToString() + "',";        // Title
                    // A field titled category stores the type number as its data instead of a
                    // column name.
                    if (info[x].Title.ToLower() != "category")
                        output += "'" + info[x].Data.ToString() + "',";         // data
                    else
                        output += "'" + info[x].type.ToString() + "',";         // data

                    output += "'" + info[x].ApplicationFieldName.ToString() + "',";
                    output += "'" + info[x].Graphic.ToString() + "',";
                    output += "'" + info[x].Unique_Name.ToString() + "',";
                    output += "'" + info[x].EditType.ToString() + "',";
                    output += info[x].NumberRows.ToString() + ",";
                    output += info[x].NumberColumns.ToString() + ",";
                    output += info[x].FormType.ToString() + ",";
                    output += info[x].ColSpanTitle.ToString() + ",";
                    output += info[x].ColSpanData.ToString() + ",";
                    output += info[x].EditField.ToString() + ",";
                    output += info[x].convertreturns.ToString();
                }
                catch (Exception e)
                {
                    Response.Write("Exception: " + e.Message);
                }
                output += ")<BR>";
                total_num++;
            }
            // After the field rows, total_num is info_count + 3. This increment makes related rows
            // start at the group after the last field row: 10 fields use groups 4 to 13, and
            // related rows start at 14.
            total_num++;
            // add the related stories
            string related_sql = "-- insert related info<br>";
            // Related rows use INSERT INTO info VALUES with no column list, so the values are
            // positional: parent_type as type, the running group, title, the call expression,
            // 'ID', child_type as graphic, and unique_name.
            foreach (Related r in related) {
                related_sql += StringExtensions.Plug(@"
            INSERT INTO info VALUES (<br>
		        {1},<br>
		        {3},<br>
		        '{0}',<br>
		        '{4}',	        -- data<br>
		        'ID',			-- application_field_name<br>
		        {2},	        -- graphic<br>
		        {5},            -- unique name<br>
		        'alsosee',		-- edittype<br>
		        1,1,2,1,8,1,{6}<br>
	        )<br>
            ", r.title, r.parent_type, r.child_type, total_num, r.sproc_call, r.unique_name, r.required);
                total_num++;
            }
            output += related_sql;

            // The also-see count comes from the relatedNum request value through ToInt(3). It is
            // capped at info.Length - 1 (499) so info[x] stays inside the array.
            int newrelatedcount = Math.Min(Request["relatedNum"].ToInt(3), info.Length - 1);
            // Extra also-see rows continue the numbering after the related lines. With 2 related
            // lines and a count of 3, rows AlsoSee1 to AlsoSee3 get indexes 2, 3 and 4 in both the
            // call and the unique name.
            for (int x = 1; x <= newrelatedcount; x++) {
                output += "insert into Info<br>(";
                for (int xx = 1; xx < compass1.table_structure_count; xx++)
                {
                    output += "[" + compass1.table_structure[xx].column_name + "]";

                    if (xx < compass1.table_structure_count - 1)
                        output += ",";
                }
                output += ")<BR>Values(";

                // A failure while building these values is ignored, and the row is closed with
                // whatever was appended.
                try {
                    output += (info[x].type + 1).ToString() + ",";          // type
                    output += (total_num).ToString() + ",";            // grouping
                    output += "'AlsoSee" + x.ToString() + "',";       // Title
                    output += "'\"{Call sp_get_related_story_data (''\" & db_edit_data_value - 1 & \"'',''\" & process_id " +
                        " & \"'',''\" & \"" + (x + related.Count - 1) + "\" & \"'',''\" & \"" + (x + related.Count - 1) + "\" & \"'')}\"',";         // data
                    output += "'ID',";
                    output += "'0',";
                    output += "'" + (x + related.Count - 1) + "',";
                    output += "'alsosee',";
                    output += "1,1,2,1,8,0,0";
                } catch
                {
                }
                output += ")<BR>";
                total_num++;
            }

            // Written as one block, after the related and also-see rows.
            Response.Write(output);

            Response.Write("--****************** end of Insert for the <em>Info</em> table records *****************************<BR>");

            Response.Write("<br><br>--****************** Insert for the <em>Info Type</em> table records *****************************<BR><BR>");


            // delete from info type where pagedata = xxx;
            string deleteInfoType = "DELETE FROM InfoTypes WHERE pagedata = " + info[0].type.ToString();
            // InfoTypes uses the plain type number for pagedata, while the Info rows use type + 1.
            Response.Write(deleteInfoType);
            Response.Write("<BR>");

            // Sequence and PageData both get the type number. The Type text is the prefix plus the
            // header's label, or its name when the label is absent.
            string insertInfoType = StringExtensions.Plug(@"
        INSERT INTO InfoTypes (Sequence,PageData,Type,Grouping) Values(<br>
            {0}, {0}, '{1}', 'editrecord'<br>
        )<br>", info[0].type, project_prefix + (input[0].Label ?? input[0].name));

            Response.Write(insertInfoType);
            Response.Write("GO<BR>");


            Response.Write("--****************** End of Insert for the Info Type table records *****************************<BR>");

            // modify compass table
            Response.Write("<br>--****************** modify Stored Proc for the Info Types table records ************************<BR>");

            // The procedure name uses the lowercased header name after the prefix.
            string compassProc = StringExtensions.Plug("wsp_modify_compass_{0}", project_prefix + input[0].name.ToLower());

            // drop proc
            string compassProcDrop = StringExtensions.Plug(@"
        IF EXISTS (SELECT * FROM sys.objects WHERE type='P' AND name ='{0}')
            DROP PROCEDURE [dbo].[{0}]<BR>", compassProc);
            // Dropping the old procedure first lets the CREATE below run again for the same type.
            Response.Write(compassProcDrop);

            Response.Write("GO<BR>");

            // create proc
            string compassProcCreate = StringExtensions.Plug("-- Generated on {0}<br>", DateTime.Now.ToShortDateString());
            compassProcCreate += "CREATE PROCEDURE [dbo].[" + compassProc + "]<BR>";
            compassProcCreate += "(<BR>";

            // For each entry whose ApplicationFieldName exactly equals a stories column name, adds
            // @t<index> with that column's type; varchar columns also get their length. Just
            // before @t1 it adds @t0 varchar(255), the operation code tested below. A line break
            // follows every third index.
            for (int xx = 0; xx <= info_count; xx++)
            {
                for (int x = 0; x < compass.table_structure_count; x++)
                {
                    if (compass.table_structure[x].column_name == info[xx].ApplicationFieldName)
                    {

                        if (xx == 1)
                            compassProcCreate += "@t0 varchar(255), ";

                        compassProcCreate += "@t" + xx.ToString();
                        compassProcCreate += " " + compass.table_structure[x].data_type.ToString();
                        if (compass.table_structure[x].data_type.ToLower().StartsWith("varchar"))
                            compassProcCreate += "(" + compass.table_structure[x].length.ToString() + ")";
                        if (xx < info_count)
                            compassProcCreate += ", ";
                        if (xx % 3 == 0)
                            compassProcCreate += "<BR>";
                    }
                }
            }
            compassProcCreate += ") AS<BR>";

            compassProcCreate += "if @t0 = 'C' begin<BR>";
            compassProcCreate += "select * from Stories<BR>";
            compassProcCreate += "where ID = @t1<BR>";
            compassProcCreate += "end<BR>";

            // UPDATE CASE
            compassProcCreate += "if @t0 = 'U' begin<BR>";
            compassProcCreate += "Update Stories<BR>";
            compassProcCreate += "set<BR>&nbsp;&nbsp;";
            // SET covers indexes 2 to info_count - 5, with @t1 holding the ID. Active, locked and
            // lockedby get fixed values instead of parameters. Each item ends in a comma because
            // the fixed modifydate and flag assignments follow.
            for (int x = 2; x <= info_count - 5;x++ )
            {
                if (x < info_count )
                {
                    if (info[x].ApplicationFieldName.ToLowerInvariant() == "active")
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 1,";
                    else if (info[x].ApplicationFieldName.ToLowerInvariant() == "locked")
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 0,";
                    else if (info[x].ApplicationFieldName.ToLowerInvariant() == "lockedby")
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " =''," ;
                    else
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = @t" + x.ToString() + ",";
                }
                else
                {
                    if (info[x].ApplicationFieldName.ToLowerInvariant() == "active")
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 1";
                    else if (info[x].ApplicationFieldName.ToLowerInvariant() == "locked")
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 0";
                    else if (info[x].ApplicationFieldName.ToLowerInvariant() == "lockedby")
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " =''" ;
                    else
                        compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = @t" + x.ToString();
                }
                if (x % 4 == 0)
                    compassProcCreate += "<BR>&nbsp;&nbsp;";
                }

            // Fixed tail of the SET list, applied on every update.
            compassProcCreate += "&nbsp;&nbsp;modifydate = getdate(),&nbsp;&nbsp;";
            compassProcCreate += "Active=1, locked=0, lockedby = ''<BR>";
            compassProcCreate += "where ID = @t1<BR>";
            compassProcCreate += "end<BR>";

            // INSERT CASE
            compassProcCreate += "if @t0 = 'I' begin<BR>";
            compassProcCreate += "Insert into [Stories]<BR>";
            compassProcCreate += "(";
            // The insert column list covers every field from index 2 to info_count, with a line
            // break after each multiple of 5.
            for (int x = 2; x <= info_count ; x++)
            {
                if (x < info_count )
                    compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + ",";
                else
                    compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName;

                if (x % 5 == 0)
                    compassProcCreate += "<BR>&nbsp;&nbsp;";
            }
            compassProcCreate += ")<BR>";
            compassProcCreate += "values <BR>(";
            // Only indexes 2 to info_count - 5 become parameters. The five literals after this
            // loop fill the last five columns, so the last five field rows must be the ones taking
            // those values, in that order. For example, info_count 12 gives 11 columns, matched by
            // 6 parameters plus 5 literals.
            for (int x = 2; x <= info_count-5; x++)
            {

                compassProcCreate += "&nbsp;&nbsp; @t" + x.ToString() + ",";

                if (x % 8 == 0)
                    compassProcCreate += "<BR>&nbsp;&nbsp;";
            }
            compassProcCreate += "getdate(), getdate(), 1,0,''<BR>)<BR>";
            // Returns the new identity value as a one-row result.
            compassProcCreate += "DECLARE @id int<br/>";
            compassProcCreate += "SET @id = @@identity<br/>";

            compassProcCreate += "SELECT @id<br/>";

            compassProcCreate += "    end <BR>";

            // DELETE CASE
            compassProcCreate += "if @t0 = 'D' begin<BR>";
            compassProcCreate += "delete from Stories<BR>";
            compassProcCreate += "where ID = @t1<BR>";
            compassProcCreate += "end<BR>";

            // GET CASE
            compassProcCreate += "if @t0 = 'G' begin<BR>";
            compassProcCreate += "select * from Stories<BR>";
            compassProcCreate += "where<BR>&nbsp;&nbsp;";
            // Search filter over indexes 2 to info_count, skipping fields titled createdate or
            // modifydate and the Story column. Active must be 1, locked must be 0, and the field
            // titled lockedby must be empty; every other field must equal its parameter. Items are
            // joined by ' and ', trimmed after the loop.
            for (int x = 2; x <= info_count; x++)
            {
                if (info[x].Title.ToLowerInvariant() == "createdate" || info[x].Title.ToLowerInvariant() == "modifydate")
                {
                }
                else
                {
                    if (info[x].ApplicationFieldName == "Story")
                    {
                    }
                    else if (x < info_count)
                    {
                        if (info[x].ApplicationFieldName.ToLowerInvariant() == "active")
                        {
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 1 and ";
                        }
                        else if (info[x].ApplicationFieldName.ToLowerInvariant() == "locked")
                        {
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 0 and ";
                        }
                        else if (info[x].Title.ToLowerInvariant() == "lockedby")
                        {
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = '' and " ;
                        }
                        else
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = @t" + x.ToString() + " and ";
                    }
                    else
                    {
                        if (info[x].ApplicationFieldName.ToLowerInvariant() == "active")
                        {
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 1";
                        }
                        else if (info[x].ApplicationFieldName.ToLowerInvariant() == "locked")
                        {
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = 0";
                        }
                        else if (info[x].Title.ToLowerInvariant() == "lockedby")
                        {
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = '' ";
                        }
                        else
                            compassProcCreate += "&nbsp;&nbsp;" + info[x].ApplicationFieldName + " = @t" + x.ToString();
                    }
                    if (x % 4 == 0)
                        compassProcCreate += "<BR>&nbsp;&nbsp;";
                }

            }

            // Removes the last " and " along with the preceding character. That character is the
            // trailing space of the "&nbsp;" before it.
            if( compassProcCreate.EndsWith("and "))
                compassProcCreate = compassProcCreate.Substring(0, compassProcCreate.Length - 5);

            compassProcCreate += "<BR>end<BR>";

            // GO separates the drop from the create because CREATE PROCEDURE must begin its own
            // batch.
            Response.Write("GO<BR>");

            Response.Write(compassProcCreate);

            Response.Write("GO<br>");
            Response.Write("--********* End of Modify Stored Proc *******************<BR><BR>");

            // The header's length field again as the type number. Permissions use it without the +
            // 1.
            int type = input[0].length;

            // Adds permission rows for users 1 and 2 on this type unless they already exist, so
            // running it again adds nothing.
            string automaticPoints = StringExtensions.Plug(@"<br>
        IF NOT EXISTS (SELECT * FROM [permissions] WHERE Userid=1 AND pagedata={0})<br>
        &nbsp;&nbsp;INSERT INTO [permissions] VALUES (1, {0}, 1, 1, GETDATE())<br>
        IF NOT EXISTS (SELECT * FROM [permissions] WHERE Userid=2 AND pagedata={0})<br>
        &nbsp;&nbsp;INSERT INTO [permissions] VALUES (2, {0}, 1, 1, GETDATE())", type);


            Response.Write(automaticPoints);
            // Optionally write directly to the database
            if (generate_info_type_db_entries)
            {
                // Runs the generated statements in order: permissions, the Info delete then
                // inserts, the InfoTypes delete then insert, then the modify procedure after its
                // old copy is dropped. Each text goes through RemoveHtml first, since it was built
                // with HTML breaks for display.
                db.Execute(automaticPoints.RemoveHtml());
                Response.WriteLine("<br>The info type database entries will be automatically generated");
                int totalrows = db.Execute(deleteInfoSQL.RemoveHtml());
                Response.WriteLine(totalrows + " rows were deleted from info table");
                totalrows = db.Execute(output.RemoveHtml());
                Response.WriteLine(totalrows + " rows were inserted into info table");
                totalrows = db.Execute(deleteInfoType.RemoveHtml());
                Response.WriteLine(totalrows + " rows were deleted from info type table");
                totalrows = db.Execute(insertInfoType.RemoveHtml());
                Response.WriteLine(totalrows + " rows inserted into info type table");

                db.Admin.DropSproc(compassProc);
                Response.WriteLine("Dropped modify compass sproc");
                totalrows = db.Execute(compassProcCreate.RemoveHtml());
                Response.WriteLine("Created modify compass sproc");
            }

            // The header name is passed as written; generateSprocs lowercases it for its procedure
            // names.
            string type_name = input[0].name;
            generateSprocs(type_name);
            generateEntityFile(type_name);
            generateDbFile(type_name);
        }

        /// <summary>
        /// Builds an entity class with one auto-property per field row, except locked, lockedby,
        /// active and category. It adds a static Category that returns the header's type number.
        /// Property types come from the input type text: date maps to DateTime and text to string,
        /// while others such as int or double are used as written. The file replaces any earlier
        /// Generated\&lt;name&gt;.cs and is echoed to the page.
        /// </summary>
        void generateEntityFile(string type) {
            string properties = "";
            for (int i = 1; i <= info_count; i++)
            {
                string db_type = input[i].type.ToString();
                if (input[i].name.ToLowerInvariant().EqualsAny("locked", "lockedby", "active", "category"))
                {
                    continue;
                }
                else
                {
                    if (input[i].type.ToLower() == "date")
                        db_type = "DateTime";
                    if (input[i].type.ToLower() == "text")
                        db_type = "string";

                    properties += StringExtensions.Plug(@"
    public {0} {1} {{ get; set; }}", db_type, input[i].name);
                }
            }

            string file = StringExtensions.Plug(@"// Generated {2}
using System;

namespace Elsavel.Data
{{
public partial class {0}
{{
    public static int Category {{ get {{ return {3}; }} }}
{1}
}}
}}", type, properties, DateTime.Now.ToString("yyyy-MM-dd hh:mm tt"), input[0].length);

            string path = StringExtensions.Plug(@"{0}\{1}.cs", this.path.Generated, type);
            // Create followed by Close leaves an empty file, whether or not one existed, so the
            // append writes the whole content fresh.
            File.Create(path).Close();
            File.AppendAllText(path, file);

            // CRLF is replaced before a lone LF so a Windows line break becomes a single <br>.
            // Spaces are replaced last, after the replacements that add no spaces.
            Response.Write(file.Replace("\r\n", "<br>").Replace("\n", "&nbsp;").Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;")
                .Replace(" ", "&nbsp;"));
        }


        /// <summary>
        /// Writes a partial Database class with Save, Insert and Update for the type. It also
        /// writes DataTable and DataRow extension methods that build the entity from query results.
        /// </summary>
        void generateDbFile(string type) {
            string type_name = type;
            string requiredParams = "";
            // Parameters for the insert procedure call. They cover every field row except id, the
            // flag columns, createdate, modifydate and category, which the insert procedure fills
            // itself.
            for (int i = 1; i <= info_count; i++)
            {
                string name = input[i].name;
                if (name.ToLowerInvariant().EqualsAny("id", "locked", "lockedby", "active", "createdate", "modifydate", "category"))
                {
                    continue;
                }
                else
                    requiredParams += StringExtensions.Plug(@"
        .Parameter(""@{0}"", {1}.{2})", name, type_name, name);
            }

            string insertParams = "";
            string updateParams = "";
            // insertParams keeps id and goes to the generated Update call as {4}. updateParams
            // holds the row-to-property assignments for the DataRow method as {5}, and it keeps
            // id, createdate and modifydate.
            for (int i = 1; i <= info_count; i++)
            {
                string name = input[i].name;
                if (!name.ToLowerInvariant().EqualsAny("locked", "lockedby", "active", "createdate", "modifydate", "category"))
                    insertParams += StringExtensions.Plug(@"
        .Parameter(""@{0}"", {1}.{2})", name, type_name, name);
                if (!name.ToLowerInvariant().EqualsAny("locked", "lockedby", "active",  "category"))
                {
                    updateParams += "\r\n";
                    // Each assignment is guarded by a check for the matched column, so a result
                    // without that column leaves the property at its default.
                    updateParams += StringExtensions.Plug(@"if (row.Table.Columns.Contains(""{0}""))
", info[i].Data.ToLowerInvariant());
                    // For example, field Title matched to column Headline with ToString() gives
                    // Title = row["headline"].ToString().
                    updateParams += StringExtensions.Plug(@"    {0}.{1} = row[""{2}""].{3};", type, name, info[i].Data.ToLowerInvariant(), info[i].ConversionMethod);
                    if (i != info_count)
                        updateParams += "\r\n";
                }
            }


            // In the template, {1} is the type, {2} the variable name, {3} the insert parameters,
            // {4} the update parameters, {5} the row assignments, and {6} the prefixed procedure
            // suffix. Save picks Update when id is above zero. Insert reads the first cell of the
            // first row, which is the SELECT @id of the insert procedure.
            string dbLine = StringExtensions.Plug(@"// Generated {0}
using System;
using System.Collections.Generic;
using System.Data;

namespace Elsavel.Data
{{
public partial class Database
{{
public int Save({1} {2}) {{
    if ({2}.id> 0)
        return Update({2});
    else
        return Insert({2});
}}

public int Insert({1} {2}) {{
    {2}.id= Sproc(""insert_{6}""){3}
        .GetTable().Rows[0][0].ToInt();
    return {2}.id;
}}

public int Update({1} {2}) {{
    return Sproc(""update_{6}""){4}
        .Execute();
}}
}}

public static class DataTableExtensions{1}
{{
public static List<{1}> To{1}s(this DataTable table) {{
    var list = new List<{1}>();
    foreach (DataRow row in table.Rows)
        list.Add(row.To{1}());
    return list;
}}

public static {1} To{1}(this DataTable table) {{
    if (table.Rows.Count == 0)
        return null;
    return table.Rows[0].To{1}();
}}

public static {1} To{1}(this DataRow row) {{
    var {2} = new {1}();
{5}
    return {2};
}}
}}
}}",DateTime.Now.ToString("yyyy-MM-dd hh:mmm tt"), type, type_name, requiredParams, insertParams, updateParams, project_prefix + type);

            // Replaces any earlier Generated\<name>Db.cs in the same way as the entity file.
            string path = StringExtensions.Plug(@"{0}\{1}Db.cs", this.path.Generated, type);
            File.Create(path).Close();
            File.AppendAllText(path, dbLine);
        }

        /// <summary>
        /// Builds insert_ and update_ procedures over the field rows. It leaves out id, category,
        /// createdate, modifydate, active, locked and lockedby, which get fixed values instead.
        /// Parameters are named after the field and typed by the matched column's db_type. The
        /// scripts are written to the page and, when enabled, executed after the old procedures are
        /// dropped.
        /// </summary>
        void generateSprocs(string type) {
            string sqlInsertCols = "";
            string sqlInsertValues = "";
            string sqlInsertParams = "";
            string sqlUpdateParams = "";
            for (int i = 1; i <= info_count; i++)
            {
                string input_name = input[i].name.ToString().ToLower();
                if (input_name.ToLowerInvariant().EqualsAny("id".ToLower(), "category".ToLower(), "createdate".ToLower(), "modifydate".ToLower(), "active".ToLower(), "locked", "lockedby"))
                {
                    continue;
                }
                else
                {
                    // Each piece ends in a comma. The parameter list drops its last comma below,
                    // while the column, value and SET lists need it before their fixed tails.
                    sqlInsertParams += StringExtensions.Plug(@"
    @{0} {1},", info[i].name, input[i].db_type);
                    sqlInsertCols += StringExtensions.Plug(@"
        {0},", info[i].ApplicationFieldName);
                    sqlInsertValues += StringExtensions.Plug(@"
        @{0},", info[i].name);
                    sqlUpdateParams += StringExtensions.Plug(@"
        {0} = @{1},", info[i].ApplicationFieldName, info[i].name);
                }
            }
            // Removes the trailing comma. At least one field must pass the filter; with none, the
            // string is empty, Remove receives index -1 and throws.
            sqlInsertParams = sqlInsertParams.Remove(sqlInsertParams.Length - 1, 1);
            // The fixed columns take the header's type as Category, Active 1, locked 0, an empty
            // lockedby, and the current time for both dates.
            sqlInsertCols += @"
        Category, Active, locked, lockedby, CreateDate, ModifyDate";
            sqlInsertValues += StringExtensions.Plug(@"
        {0}, 1, 0, '', GETDATE(), GETDATE()", input[0].length);
            // Update takes every insert parameter plus @ID, which selects the row.
            string sqlUpdateDeclarations = sqlInsertParams + @",
    @ID int";
            // Every update resets ModifyDate and clears the lock.
            sqlUpdateParams += @"
        ModifyDate = GETDATE(),
        locked = 0,
        lockedby = ''";


            string sqlInsert = StringExtensions.Plug(@"<br>
IF EXISTS (SELECT * FROM sys.objects WHERE type='P' AND name ='insert_{0}')<br>
&nbsp;&nbsp;DROP PROCEDURE [dbo].[insert_{0}]<br>
GO<br>
CREATE PROCEDURE insert_{0} <br>
    ({3}) <br>
AS BEGIN <br>
    INSERT INTO Stories (<br>
        {1}    <br>
    ) VALUES (<br>
        {2}<br>
    )<br>
<br>    DECLARE @id int
<br>    SET @id = @@identity
<br>    SELECT @id
<br>END
<br>GO
<br>",project_prefix + type.ToLower(), sqlInsertCols, sqlInsertValues, sqlInsertParams);

            // Sets every non-fixed column from its parameter on the row whose ID equals @ID.
            string sqlUpdate = StringExtensions.Plug(@"<br>
IF EXISTS (SELECT * FROM sys.objects WHERE type='P' AND name ='update_{0}')<br>
&nbsp;&nbsp;DROP PROCEDURE [dbo].[update_{0}]<br>
GO<br>
CREATE PROCEDURE update_{0}<br>
    ({1})<br>
AS BEGIN<br>
    UPDATE Stories SET<br>
        {2}<br>
    WHERE ID=@ID<br>
END<br>
GO<br>", project_prefix + type.ToLower(), sqlUpdateDeclarations, sqlUpdateParams);

            Response.Write(sqlInsert);
            Response.Write(sqlUpdate);

            // Each procedure is dropped by name before its script runs.
            if (generate_info_type_db_entries) {
                db.Admin.DropSproc(StringExtensions.Plug("insert_{0}", type));
                db.Execute(sqlInsert);

                db.Admin.DropSproc(StringExtensions.Plug("update_{0}", type));
                db.Execute(sqlUpdate);
            }
        }

        // input file values
        //
        // TITLE         STRING- The title of the input
        // TYPE          STRING- The data type of the input
        // LENGTH        INTEGER- The database length of the input (if applicable)
        // ARRAY LENGTH  INTEGER- Length of gui edit box
        // TYPE (CONT)   STRING- GUI type
        // LABEL         STRING- GUI label for the input
        Input readField(string[] values)
        {
            // Positions 0 to 4 are required. Fewer values throw IndexOutOfRangeException, and a
            // non-numeric length or array length makes Convert.ToInt32 throw FormatException.
            // readInputFile catches both and skips the line.
            Input input = new Input();
            input.name = values[0];
            input.type = values[1];
            input.length = Convert.ToInt32(values[2]);
            input.arrayLength = Convert.ToInt32(values[3]);
            input.field_type = values[4];
            if (values.Length > 5)
                input.Label = values[5];
            // The select test ignores case. For other field types, a value at position 6 is
            // ignored.
            if (values.Length > 6 && input.field_type.ToLower() == "select") {
                input.UniqueName = values[6];
            }
            if (values.Length > 7) {
                input.db_field_name = values[7];
            } else {
                input.db_field_name = "";
            }
            // A ninth value other than req or opt leaves required at 0.
            if (values.Length > 8) {
                if (values[8].ToString() == "req")
                    input.required = 3;
                if (values[8].ToString() == "opt")
                    input.required = 2;
            } else {
                input.required = 0;
            }
            return input;
        }

        /// <summary>
        /// Parses related,title,parent,child with an optional req. For example,
        /// related,Authors,40,55,req gives parent_type 41, child_type 55, required 3, and the next
        /// unique_name.
        /// </summary>
        Related readRelated(string[] values) {
            Related r = new Related();
            r.title = values[1];
            // Adds one so the parent matches the type + 1 written into the Info rows.
            r.parent_type = values[2].ToInt() + 1;
            r.child_type = values[3].ToInt() + 0;
            if (values.Length > 4 && values[4].ToString() == "req")
                r.required = 3;
            else
                r.required = 0;
            // Numbers related entries in file order from 0.
            r.unique_name = related_count;
            related_count++;
            return r;
        }

        // populate arrays from our input file
        void readInputFile(string file)
        {
            StreamReader reader = new StreamReader(file);
            string line = "";
            int x = 0;
            string[] values = null;
	        while( (line = reader.ReadLine()) != null )
	        {
                try
                {
                    // Splits on every comma with no quoting, so a value cannot itself contain a
                    // comma.
                    values = line.Split( new char[]{ ',' } );
                    // A first value of related, in any case, goes to the related list and takes no
                    // input slot. Every other line fills the next input entry, the first being the
                    // header.
                    if (values[0].ToLower() == "related")
                        related.Add(readRelated(values));
                    else {
                        input[x] = readField(values);
                        x++;
                    }
                }
                catch
                {
                    // A failing line, such as a blank one or a 501st field line, is reported with
                    // the index it would have taken and then skipped, so x stays equal to the
                    // number of stored entries.
                    Response.Write("<BR>Error in input file at record " + x.ToString() + "<BR>");
                }
            }

            reader.Close();
            
            // info_count excludes the header row, so a file with only the header gives 0 fields.
            input_count = x;
            info_count = x - 1;

            
        }
    }
}
