/*
 * Reads a comma-separated column list and writes generated source text for it into the HTTP
 * response as HTML. The generated text covers a data class, ADO.NET save and load methods, XML
 * element assignments, a table script and two stored procedures. Page_Load picks a config folder
 * from the request host, parses input.txt into the fixed record array, then emits each artifact in
 * one fixed order. The first record is a header: its name becomes the class, table and procedure
 * suffix, its type the database in USE, and its length the counter cap. Every later record is one
 * column, and the same index i drives property order, parameter @t(i-1), reader ordinal i-1 and
 * the select column order, which keeps them aligned.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using Elsavel;

namespace Elsavel
{
    public partial class CompassTableBuilder : System.Web.UI.Page
    {
        /// <summary>
        /// Fixed capacity of 500 records, with slot 0 as the header and slots 1 to count-1 as
        /// columns. A 501st input line makes the index throw inside the parse try, so it is
        /// reported as an input error and skipped.
        /// </summary>
        DB_Compass_TableBuilder[] db_compass_tableBuilder = new DB_Compass_TableBuilder[500];
        /// <summary>
        /// Number of records parsed successfully. It is set once after the read loop, but the
        /// generation loops use the local count, which holds the same value.
        /// </summary>
        int db_compass_tableBuilder_count = 0;
        /// <summary>
        /// The header record's name with its case kept. The XML section lowercases it, which
        /// matches function_name.
        /// </summary>
        string class_name = "";

        /// <summary>
        /// One parsed input line: column or class name, type name, and length. As a struct, array
        /// slots start with null strings and zero length, and writes such as
        /// db_compass_tableBuilder[count].name go straight into the array slot.
        /// </summary>
        private struct DB_Compass_TableBuilder : IFormattable, IEnumerable {
            public string name;
            public string type;
            public int length;

            public string ToString(string format, IFormatProvider formatProvider) {
                return null;
            }

            public IEnumerator GetEnumerator() {
                return null;
            }
        }

        /// <summary>
        /// Does all the work in one pass when the page loads: parse the file, then write every
        /// generated section. Fields belong to this page instance, so nothing carries over between
        /// requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            String servername;
            String function_name;

            string path = "";
            int i;
            servername = System.Web.HttpContext.Current.Request.Url.Host;
            // localhost and one fixed address count as the local machine and read from a
            // development folder. Any other host reads from the live site folder.
            if (servername == "10.32.93.35" || servername == "localhost") servername = "local";
            if (servername == "local") {
                path = "C:/Users/devuser/Source/Repos/EvleTra/EvleTra/EvleTra/generator/compass_table_builder/compass_config_files/"; 
            } else  {// live
                path = "C:/inetpub/sites/tveverywhere/compass_config_files/"; 
            }
            DirectoryInfo dirInfo = new DirectoryInfo(path);

            // Reads input.txt from the chosen folder. A missing file makes the StreamReader
            // constructor throw, and that exception is not caught here.
            StreamReader sr = new StreamReader(path + "input.txt");

            string record_line = "";

            int count = 0;
            string[] records = null;
            // Each line is one record in the form name,type,length. The first line must be the
            // header, because slot 0 is read as the class.
            while ((record_line=sr.ReadLine()) != null) {
                try {
                    // A line with only one field throws on records[1] after its name is already
                    // stored. The catch reports it and count does not advance, so the next good
                    // line overwrites that slot.
                    records= record_line.Split(',');
                    db_compass_tableBuilder[count].name = records[0];
                    db_compass_tableBuilder[count].type = records[1];
                    // Type names are mapped case-insensitively, for example SHORT becomes int and
                    // money becomes double. Any other type is kept as typed, so the later
                    // exact-case checks such as == "int" only match lowercase spellings.
                    if (db_compass_tableBuilder[count].type.ToLower() == "datetime") db_compass_tableBuilder[count].type = "DateTime";
                    if (db_compass_tableBuilder[count].type.ToLower() == "short") db_compass_tableBuilder[count].type = "int";
                    if (db_compass_tableBuilder[count].type.ToLower() == "float") db_compass_tableBuilder[count].type = "double";
                    if (db_compass_tableBuilder[count].type.ToLower() == "money") db_compass_tableBuilder[count].type = "double";
                    try {
                        // A missing or non-numeric third field gives length 0. For a string column
                        // that later prints VARCHAR(0).
                        db_compass_tableBuilder[count].length = Convert.ToInt32(records[2]);
                    } catch {
                        db_compass_tableBuilder[count].length = 0;
                    }
                    count++;
                } catch {
                    Response.Write("<BR>Error in input file at record " + count.ToString() + "<BR>");
                }
            }
            sr.Close();
            // Example input: "Show,CompassDb,50", "id,int,0", "title,string,100", "air,datetime,0"
            // gives count 4, class show, and columns id, title and air.
            db_compass_tableBuilder_count = count;
            // If no line parsed, slot 0's name is still null and ToLower throws here.
            class_name = db_compass_tableBuilder[0].name;
            function_name = class_name.ToLower();
            // The output is meant to be read in a browser and copied: <BR> stands for a line
            // break, &nbsp; for indentation, and &lt; &gt; for the generic angle brackets.
            Response.Write("#region " + function_name + " Class Function *******************<BR>");
            Response.Write("//********* Start " + function_name + " Class Function *******************<BR>");
           Response.Write("public class " + function_name + " <BR>");
            Response.Write("{<BR>");
            // Starts at 1 so the header never becomes a property. The type text is used verbatim
            // as the C# property type.
            for (i = 1; i < count; i++) {
                Response.Write("&nbsp;&nbsp;&nbsp;public " + db_compass_tableBuilder[i].type.ToString() + " " +
                    db_compass_tableBuilder[i].name.ToString() + " {get;set;}<BR>"); 
            }
            Response.Write("}<BR>");
            Response.Write("//********* End " + function_name + " Class Function *******************<BR>");
            // Writes a list field of the generated class, named _List_ plus the lowercased class
            // name.
            Response.Write("public List&lt; " + function_name + "&gt; _List_" + function_name + "=new List &lt;" + function_name + "&gt;();<BR>");
            Response.Write("//********* Start Modify Function *******************<BR>");
            Response.Write("public void modify_" + function_name + " (" + function_name + " _" + function_name + ") <BR>");
            Response.Write("{<BR>"); 
            Response.Write("&nbsp;&nbsp;&nbsp;SqlConnection conn = new SqlConnection();<BR>");
            // The generated method reads its connection string from the app setting keyed
            // "ConnectionString".
            Response.Write("&nbsp;&nbsp;&nbsp;conn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get(\"ConnectionString\");<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;SqlCommand cm = new SqlCommand();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Connection = conn;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.Open();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.CommandType = CommandType.StoredProcedure;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.CommandText = \"wsp_modify_" + function_name + "\";<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Clear();<BR>");
            // Record i becomes parameter @t(i-1). In the example, id maps to @t0, title to @t1 and
            // air to @t2, matching the parameter list of the modify procedure written below.
            for (i = 1; i < count; i++) {
                Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Add(new SqlParameter(\"@t" + (i - 1) + "\", _" + function_name + "."+
                    db_compass_tableBuilder[i].name +"));<BR>"); 
            }
            Response.Write("&nbsp;&nbsp;&nbsp;cm.CommandTimeout = 10000000;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.ExecuteNonQuery();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Dispose();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.Close();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.Dispose();<BR>");
            Response.Write("}<BR>");
            Response.Write("//********* EndModify Function *******************<BR>");

            Response.Write("//********* Start Get Function *******************<BR>");
            // The four arguments are passed unchanged to the get procedure, which declares the
            // same four parameters further down.
            Response.Write("public  List&lt; " + function_name + "&gt; get_" + function_name + " (string mode, int parm1, int parm2, string parm3)<BR>");
            Response.Write("{<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;int counter = 0;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;SqlConnection conn = new SqlConnection();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.ConnectionString = System.Configuration.ConfigurationSettings.AppSettings.Get(\"ConnectionString\");<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;SqlCommand cm = new SqlCommand();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Connection = conn;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.Open();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.CommandType = CommandType.StoredProcedure;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.CommandText = \"wsp_get_" + function_name + "\";<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Clear();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Add(new SqlParameter(\"@mode\", mode));<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Add(new SqlParameter(\"@parm1\", parm1));<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Add(new SqlParameter(\"@parm2\", parm2));<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Parameters.Add(new SqlParameter(\"@parm3\", parm3));<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;\tSqlDataReader dr;<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;dr = cm.ExecuteReader();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;  List&lt; " + function_name + "&gt; _list_" + function_name + " = new  List&lt; " + function_name + "&gt;();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;while (dr.Read())<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;{<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;" + function_name + " _" + function_name + " = new " + function_name + "();<br>");
            for(i=1; i<count; i++) {
                // Reader ordinal i-1 lines up with the get procedure's select list, which lists
                // records 1 to count-1 in the same order. Types outside the listed ones print the
                // unknown-record marker instead of an assignment.
                if (db_compass_tableBuilder[i].type == "int") Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; _" + function_name + "." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToInt32(dr.GetValue(" + (i-1) + " ));<BR>"); 
                else if (db_compass_tableBuilder[i].type == "double") Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; _" + function_name + "." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToDouble(dr.GetValue(" + (i - 1) + " ));<BR>");
                else if (db_compass_tableBuilder[i].type == "string") Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; _" + function_name + "." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToString(dr.GetValue(" + (i - 1) + " ));<BR>");
                else if (db_compass_tableBuilder[i].type == "float") Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; _" + function_name + "." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToDouble(dr.GetValue(" + (i - 1) + " ));<BR>");
                else if (db_compass_tableBuilder[i].type == "bool") Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; _" + function_name + "." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToBoolean(dr.GetValue(" + (i - 1) + " ));<BR>");
                else if (db_compass_tableBuilder[i].type.ToLower() == "datetime") Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; _" + function_name + "." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToDateTime(dr.GetValue(" + (i - 1) + " ));<BR>");
                else Response.Write(" **** Found unknown Record *** <BR>");
            }
            Response.Write("_list_" + function_name + ".Add( _" + function_name + ");<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;counter ++;<BR>");
            // The header's length becomes the cap in the generated loop. A header length of 50
            // writes if (counter > 50) {counter = 50;}.
            Response.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;if (counter > " + db_compass_tableBuilder[0].length.ToString() + ") {counter = "+ db_compass_tableBuilder[0].length.ToString() + ";}<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;}<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;dr.Close();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;cm.Dispose();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.Close();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;conn.Dispose();<BR>");
            Response.Write("&nbsp;&nbsp;&nbsp;return _list_" + function_name + ";<BR> ");
            Response.Write("}<BR>");
            Response.Write("//********* End GetFunction *******************<BR>");
            Response.Write("#endregion<BR>");
            Response.Write("//********* Start XML Read Elements *******************<BR>");
            // Writes one standalone if-line per column. Each line compares a lowercased element
            // name and assigns reader.Value into sf.<class>[recordCount].<column>. Only int,
            // double, string, float and DateTime types get a line; any other type, bool included,
            // prints the marker.
            for(i=1; i<count; i++) {
                if (db_compass_tableBuilder[i].type == "int") Response.Write("if (elementName.ToLower() == \"" + db_compass_tableBuilder[i].name.ToLower() +
                    "\") {sf."+class_name.ToLower()+"" + "[recordCount]." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToInt32(reader.Value);}<BR>"); 
                else if (db_compass_tableBuilder[i].type == "double") Response.Write("if (elementName.ToLower() == \"" + db_compass_tableBuilder[i].name.ToLower() +
                    "\") {sf." + class_name.ToLower() + "" + "[recordCount]." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToDouble(reader.Value);}<BR>");
                else if (db_compass_tableBuilder[i].type == "string") Response.Write("if (elementName.ToLower() == \"" + db_compass_tableBuilder[i].name.ToLower() +
                    "\") {sf." + class_name.ToLower() + "" + "[recordCount]." + db_compass_tableBuilder[i].name.ToString() + " = reader.Value;}<BR>");
                else if (db_compass_tableBuilder[i].type == "float") Response.Write("if (elementName.ToLower() == \"" + db_compass_tableBuilder[i].name.ToLower() +
                    "\") {sf." + class_name.ToLower() + "" + "[recordCount]." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToDouble(reader.Value);}<BR>");
                else if (db_compass_tableBuilder[i].type.ToLower() == "datetime") Response.Write("if (elementName.ToLower() == \"" + db_compass_tableBuilder[i].name.ToLower() +
                    "\") {sf." + class_name.ToLower() + "" + "[recordCount]." + db_compass_tableBuilder[i].name.ToString() + " = Convert.ToDateTime(reader.Value);}<BR>");
                else Response.Write(" **** Found unknown Record *** <BR>");
            }
            Response.Write("//********* End XML Read Elements *******************<BR>");
            Response.Write("--********* Start of Create Table *******************<BR>");
            // The script drops both procedures and the table before recreating them. GO follows
            // only the DROP TABLE line.
            Response.Write("DROP PROCEDURE [dbo].[wsp_get_" + db_compass_tableBuilder[0].name.ToLower() + "]<BR>");
            Response.Write("DROP PROCEDURE [dbo].[wsp_modify_" + db_compass_tableBuilder[0].name.ToLower() + "]<BR>");
            Response.Write("DROP TABLE " + db_compass_tableBuilder[0].name.ToLower().ToString() + "<BR>");
            Response.Write("GO<BR>");
            // Branch order matters: the string, double and datetime checks come before the name
            // check for id. An id column gets IDENTITY(1,1) only when its type falls through to
            // the later branches, and any type without a branch is written as its own SQL type
            // name, such as int NOT NULL.
            Response.Write("CREATE TABLE " + db_compass_tableBuilder[0].name.ToLower().ToString() + "<BR>");
            Response.Write("(<BR>");
            for (i = 1; i < count; i++)
            {
                if (db_compass_tableBuilder[i].type.ToLower() == "string") Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "] VARCHAR(" + db_compass_tableBuilder[i].length.ToString() + ") NOT NULL");
                else if (db_compass_tableBuilder[i].type.ToLower() == "double") Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "] FLOAT NOT NULL");
                else if (db_compass_tableBuilder[i].type.ToLower() == "datetime") Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "] DateTime DEFAULT getdate()");
                else if (db_compass_tableBuilder[i].name.ToLower() == "id") Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "] " + db_compass_tableBuilder[i].type.ToString() + " NOT NULL IDENTITY(1,1)");
                else if (db_compass_tableBuilder[i].type.ToLower() == "bool") Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "] BIT NOT NULL");
                else Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "] " + db_compass_tableBuilder[i].type.ToString() + " NOT NULL");
                
                // A comma follows every column except the last, which is record count-1.
                if (i == count - 1) Response.Write("<BR>");
                else Response.Write(",<BR>"); 
            }
            Response.Write(")<BR>");
            Response.Write("GO<BR>");
            Response.Write("--********* End of Create Table *******************<BR>");
            Response.Write("--********* Start of Modify Stored Proc *******************<BR>");
            // The header's type field is used as the database name here. In the example it is
            // CompassDb.
            Response.Write("USE [" + db_compass_tableBuilder[0].type +"]<BR>");
            Response.Write("GO<BR>");
            Response.Write("SET ANSI_NULLS ON   <BR>");
            Response.Write("GO<BR>");
            Response.Write("SET QUOTED_IDENTIFIER ON<BR>");
            Response.Write("GO<BR>");
            Response.Write("-- =============================================<BR>");
            Response.Write("-- Author:\t\t  Sam Carter<BR>");
            // Stamps the procedure header with the server's date at generation time, in its short
            // format.
            Response.Write("-- Create date: " + DateTime.Now.ToShortDateString() + "<BR>");
            Response.Write("-- Description: Modify SP for " + db_compass_tableBuilder[0].name + " <BR>");
            Response.Write("-- =============================================<BR>");
            // The opening parenthesis is written here, and the loop closes it after the last
            // parameter.
            Response.Write("CREATE PROCEDURE [dbo].[wsp_modify_" + db_compass_tableBuilder[0].name.ToLower() + "]<BR> (");
            for (i = 1; i < count; i++)
            {
                if (db_compass_tableBuilder[i].type.ToLower() == "string") Response.Write("&nbsp;&nbsp;&nbsp;@t" + (i - 1) + "  VARCHAR(" + db_compass_tableBuilder[i].length.ToString() + ")");
                else if (db_compass_tableBuilder[i].type.ToLower() == "double") Response.Write("&nbsp;&nbsp;&nbsp;@t" + (i - 1) + "  FLOAT");
                else if (db_compass_tableBuilder[i].type.ToLower() == "datetime") Response.Write("&nbsp;&nbsp;&nbsp;@t" + (i - 1) + "  DateTime");
                else if (db_compass_tableBuilder[i].type.ToLower() == "bool") Response.Write("&nbsp;&nbsp;&nbsp;@t" + (i - 1) + "  BIT");
                else Response.Write("&nbsp;&nbsp;&nbsp;@t" + (i - 1) + "  " + db_compass_tableBuilder[i].type.ToString());
               
                if (i == count - 1) Response.Write(")<BR>");
                else
                {
                    // Inserts a line break after parameters whose index is a multiple of 12, such
                    // as i = 12 or 24. This only changes the layout of the script.
                    if (i % 12 == 0) Response.Write(",<BR>");
                    else Response.Write(",");
                }
            }
            Response.Write("AS<BR>");
            // The body works as an upsert keyed on record 2, whose parameter is @t1. The procedure
            // selects matching rows, inserts when @@rowcount is 0, and otherwise updates with the
            // same key in its where clause.
            Response.Write("select * from " + db_compass_tableBuilder[0].name + " where " + db_compass_tableBuilder[2].name + " = @t1<BR>");
            Response.Write("if @@rowcount = 0 <BR>");
            Response.Write("insert " + db_compass_tableBuilder[0].name + "<BR> (");
            // Starts at record 2, so record 1 (id in the example) is neither inserted nor updated.
            // That leaves an identity column to the database, while @t0 is still accepted.
            for (i = 2; i < count; i++)
            {
                Response.Write("&nbsp;&nbsp;&nbsp;[" + db_compass_tableBuilder[i].name.ToString() + "]");

                if (i == count - 1) Response.Write(")<BR>");
                else
                {
                    if (i % 8 == 0) Response.Write(",<BR>");
                    else Response.Write(",");
                }
            }
            Response.Write("values <BR>(");
            // The values list pairs each record i with @t(i-1), the same mapping as the column
            // list above. The wrap points differ (every 12 here, every 8 above), but that only
            // changes layout.
            for (i = 2; i < count; i++)
            {
                Response.Write("&nbsp;&nbsp;&nbsp;@t" + (i - 1));
                if (i == count - 1) Response.Write(")<BR>");
                else
                {
                    if (i % 12 == 0) Response.Write(",<BR>");
                    else Response.Write(",");
                }
            }
            Response.Write("else<BR>");
            Response.Write("update " + db_compass_tableBuilder[0].name + "<BR>");
            Response.Write("set<BR>");
            for (i = 2; i < count; i++)
            {
                // Each column is set from its own parameter, for example title=@t1 and air=@t2 in
                // the example.
                Response.Write("&nbsp;&nbsp;&nbsp;" + db_compass_tableBuilder[i].name + "=@t" + (i - 1));
                if (i == count -1 ) Response.Write("<BR>");
                else
                {
                    if (i % 8 == 0) Response.Write(",<BR>");
                    else Response.Write(",");
                }
            }
            Response.Write("where " + db_compass_tableBuilder[2].name + " = @t1<BR>");
            Response.Write("GO<BR>");
            Response.Write("--********* End of Modify Stored Proc *******************<BR>");
            Response.Write("--********* Start of Get Stored Proc *******************<BR>");
            Response.Write("USE [" + db_compass_tableBuilder[0].type + "]<BR>");
            Response.Write("GO<BR>");
            Response.Write("SET ANSI_NULLS ON   <BR>");
            Response.Write("GO<BR>");
            Response.Write("SET QUOTED_IDENTIFIER ON<BR>");
            Response.Write("GO<BR>");
            Response.Write("-- =============================================<BR>");
            Response.Write("-- Author:\t\t  Sam Carter<BR>");
            Response.Write("-- Create date: " + DateTime.Now.ToShortDateString() + "<BR>");
            Response.Write("-- Description: Get SP for " + db_compass_tableBuilder[0].name + " <BR>");
            Response.Write("-- =============================================<BR>");
            Response.Write("CREATE PROCEDURE [dbo].[wsp_get_" + db_compass_tableBuilder[0].name.ToLower() + "]<BR>");
            // Only mode 'all' has a query. Any other mode value runs no select, so the generated
            // get method then reads no rows.
            Response.Write("(@mode varchar(255), @parm1 int, @parm2 int, @parm3 varchar(255)) as<BR>");
            Response.Write("if @mode = 'all'<BR>");
            Response.Write("select <BR>");
            // Selects records 1 to count-1 in input order. This order is what the reader ordinals
            // in the generated get method depend on.
            for (i = 1; i < count; i++)
            {
                Response.Write("&nbsp;&nbsp;&nbsp;" + db_compass_tableBuilder[i].name.ToString()) ;
                if (i == count - 1) Response.Write("<BR>");
                else
                {
                    if (i % 8 == 0) Response.Write(",<BR>");
                    else Response.Write(",");
                }
            }
            Response.Write("From " + db_compass_tableBuilder[0].name + "<BR>");

            Response.Write("--********* End of Get Stored Proc *******************<BR>");
            Response.Write("//********* Utility for array processing *******************<BR>");
            // Writes one copy line per column, from classB[0] to classA[0], for pasting where two
            // arrays of the generated class need their fields copied.
            for (i = 1; i < count; i++)
            {
                Response.Write("classA[0]." + db_compass_tableBuilder[i].name.ToString());
                    Response.Write(" = classB[0]."+ db_compass_tableBuilder[i].name.ToString() + ";<BR>");
            }
        }
}

}
