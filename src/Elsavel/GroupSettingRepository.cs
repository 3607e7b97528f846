/*
 * Reads and writes rows of the GroupSettings table, where a setting is identified by its Key
 * together with its Group, and turns query results into model objects. Each repository method
 * builds a parameterized query on the Database object and runs it with GetTable or Execute. It
 * then hands the resulting DataTable to the extension methods below, which map rows column by
 * column. Insert and Update send a second Select in the same batch, so the caller receives the row
 * as stored, including server-set dates. The same extension class also maps CompassMenuItem rows
 * in the same way.
 */
using System.Collections.Generic;
using System.Data;
using Elsavel.Data;

namespace Elsavel
{
    public class GroupSettingRepository
    {
        /// <summary>
        /// Created in the constructor and reused by every query this repository runs.
        /// </summary>
        private Database db;

        public GroupSettingRepository()
        { 
            this.db = new Database(null, null);
        }

        public List<GroupSetting> GetAll()
        {
            return this.db.Query(
                @"Select * From GroupSettings"
            ).GetTable().ToGroupSettings();
        }

        /// <summary>
        /// Matches on both Key and Group; if no row matches, ToGroupSetting returns null, which the
        /// controller uses as its not-present test, and if several rows match only the first is
        /// returned.
        /// </summary>
        public GroupSetting Get(string key, string group)
        {
            return this.db.Query(
                @"Select * From GroupSettings Where [Key] = @Key And [Group] = @Group"
            )
                .Parameter("@Key", key)
                .Parameter("@Group", group)
            .GetTable().ToGroupSetting();
        }

        /// <summary>
        /// Returns an empty list, not null, when the group has no settings.
        /// </summary>
        public List<GroupSetting> GetByGroup(string group)
        {
            return this.db.Query(
                @"Select * From GroupSettings Where [Group] = @Group"
            )
                .Parameter("@Group", group)
            .GetTable().ToGroupSettings();
        }

        /// <summary>
        /// Insert and Select run as one batch, so the returned object holds what the table stored,
        /// including DateCreated and DateModified, which the Insert does not supply; null comes
        /// back only if the Select finds nothing.
        /// </summary>
        public GroupSetting Insert(GroupSetting setting)
        {
            return this.db.Query(
                @"Insert Into GroupSettings ([Key], [Value], [Description], [Group]) Values (
                @Key, @Value, @Description, @Group 
            ) Select * From GroupSettings Where [Key] = @Key And [Group] = @Group"
            )
                .Parameter("@Key", setting.Key)
                .Parameter("@Value", setting.Value)
                .Parameter("@Description", setting.Description)
                .Parameter("@Group", setting.Group)
            .GetTable().ToGroupSetting();
        }

        /// <summary>
        /// The Where finds the row by OldKey while the Select reads it back by the new Key, so a
        /// renamed setting is returned under its new name; Group is only matched, never changed,
        /// and DateModified is stamped by the server. Example: oldKey "a", setting.Key "b", Group
        /// "g" updates row (a,g) and returns row (b,g).
        /// </summary>
        public GroupSetting Update(string oldKey, GroupSetting setting)
        {
            setting = this.db.Query(
            @"UPDATE GroupSettings Set 
                [Key] = @Key, 
                [Value] = @Value, 
                [Description] = @Description,
                [DateModified] = GetDate()
            Where [Key] = @OldKey And [Group] = @Group;
            Select * From GroupSettings Where [Key] = @Key And [Group] = @Group"
            )
                .Parameter("@Key", setting.Key)
                .Parameter("@Value", setting.Value)
                .Parameter("@Description", setting.Description)
                .Parameter("@Group", setting.Group)
                .Parameter("@OldKey", oldKey)
            .GetTable().ToGroupSetting();

            return setting;
        }

        /// <summary>
        /// Runs a non-query and passes the count Execute reports straight back to the caller.
        /// </summary>
        public int Delete(string key, string group)
        {
            var recordsAffected = this.db.Query(
            @"Delete From GroupSettings Where [Key] = @Key And [Group] = @Group"
            )
                .Parameter("@Key", key)
                .Parameter("@Group", group)
                .Execute();
            return recordsAffected;
        }
    }

    /// <summary>
    /// Columns are read through the DataRow string indexer, so a result set missing any named
    /// column throws instead of leaving the field empty.
    /// </summary>
    public static class DataTableExtensions
    {
        public static GroupSetting ToGroupSetting(this DataRow row)
        {
            var model = new GroupSetting();
            model.Key = row["Key"].ToStringOrNull();
            model.Value = row["Value"].ToStringOrNull();
            model.Group = row["Group"].ToStringOrNull();
            model.Description = row["Description"].ToStringOrNull();
            model.DateCreated = row["DateCreated"].ToDate();
            // DateModified goes through the nullable converter because Insert never sets it, so
            // rows that were never updated carry no modification date.
            model.DateModified = row["DateModified"].ToNullableDate();
            return model;
        }

        /// <summary>
        /// Takes only the first row and returns null for an empty table; the single-item repository
        /// methods rely on this for their not-found result.
        /// </summary>
        public static GroupSetting ToGroupSetting(this DataTable table)
        {
            if (table.Rows.Count > 0)
            {
                return table.Rows[0].ToGroupSetting();
            }
            return null;
        }

        /// <summary>
        /// Keeps the table's row order and yields an empty list for an empty table.
        /// </summary>
        public static List<GroupSetting> ToGroupSettings(this DataTable table)
        {
            var result = new List<GroupSetting>();

            foreach (DataRow row in table.Rows)
            {
                var setting = row.ToGroupSetting();
                result.Add(setting);
            }
            return result;
        }

        /// <summary>
        /// Maps the menu item columns, converting the id and sequence columns with ToInt and the
        /// text columns with ToStringOrNull.
        /// </summary>
        public static CompassMenuItem ToCompassMenuItem(this DataRow row)
        {
            var model = new CompassMenuItem();
            model.MenuId = row["MenuId"].ToInt();
            model.MenuCMSName = row["MenuCMSName"].ToStringOrNull();
            model.CompassMenuItemId = row["CompassMenuItemId"].ToInt();            
            model.relatedcontent_id = row["relatedcontent_id"].ToInt();
            model.sequence = row["sequence"].ToInt();
            model.title = row["title"].ToStringOrNull();
            model.alttext = row["alttext"].ToStringOrNull();
            model.url = row["url"].ToStringOrNull();
            model.cssclass = row["cssclass"].ToStringOrNull();
            model.targetwindow = row["targetwindow"].ToStringOrNull();
            return model;
        }

        /// <summary>
        /// Same first-row-or-null rule as the GroupSetting overload.
        /// </summary>
        public static CompassMenuItem ToCompassMenuItem(this DataTable table)
        {
            if (table.Rows.Count > 0)
            {
                return table.Rows[0].ToCompassMenuItem();
            }
            return null;
        }

        public static List<CompassMenuItem> ToCompassMenuItems(this DataTable table)
        {
            var result = new List<CompassMenuItem>();

            foreach (DataRow row in table.Rows)
            {
                var setting = row.ToCompassMenuItem();
                result.Add(setting);
            }
            return result;
        }

    }
}
