/*
 * Declares plain row types as structs nested in the partial class Compass_Extensions, each a set
 * of public fields with no constructors, shared state or required call order. Every struct
 * implements IFormattable and IEnumerable through the same two methods, ToString(string,
 * IFormatProvider) and GetEnumerator. Each DB_ZALTEREX_ struct that declares fields here, apart
 * from iPadMessages, starts with ID through Code, adds its own fields, and ends with the block
 * from IsActive to lockedby. The DB_DraviNia_ structs use a lowercase id or none and hold mostly
 * int fields ending in ID. Being structs, instances are copied on assignment, and an unset
 * instance holds 0, null and DateTime.MinValue.
 */
using System;
using System.Collections;

namespace SyroVia
{
    public partial class Compass_Extensions
    {
        public partial struct DB_ZALTEREX_Area : IFormattable, IEnumerable
        {
            /// <summary>
            /// This is the IFormattable member, so string.Format, composite formatting and string
            /// interpolation call it when an instance of this struct is passed as a format
            /// argument, handing over the format text after the colon and the provider.
            /// </summary>
            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            /// <summary>
            /// This is the IEnumerable member that a foreach loop over the struct, and LINQ's Cast
            /// or OfType, call to obtain the enumerator they iterate.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Holds one category row; its field list is identical to DB_ZALTEREX_FishSpecies, so code
        /// written for one can be copied to the other field by field. Because it is a struct,
        /// changing a field on a copy taken from an array element's value or a collection does not
        /// change the stored row.
        /// </summary>
        public struct DB_ZALTEREX_BaitCategory : IFormattable, IEnumerable
        {
            /// <summary>
            /// Stays 0 in a new or default instance until assigned, so 0 cannot be told apart from
            /// an unset row by this field alone.
            /// </summary>
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Description;
            /// <summary>
            /// IsActive is a string here while Active below is an int, and nothing in this struct
            /// keeps the two in step, so code that reads status must pick one field and use it
            /// consistently.
            /// </summary>
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            /// <summary>
            /// The four DateTime fields start as DateTime.MinValue when not assigned, and their
            /// Kind is whatever the assigning code gives them; nothing here converts between local
            /// and UTC time.
            /// </summary>
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            /// <summary>
            /// locked is an int and lockedby a string; they are separate fields, so setting one
            /// does not clear or fill the other.
            /// </summary>
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Same fields as DB_ZALTEREX_BaitCategory plus Name, placed between Code and Description.
        /// </summary>
        public struct DB_ZALTEREX_Leagues : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Same field list, in the same order, as DB_ZALTEREX_BaitCategory.
        /// </summary>
        public struct DB_ZALTEREX_FishSpecies : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Description;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Adds Name, Description, LeagueID, StartDate, EndDate and ChampionAnglerID between the
        /// leading and trailing blocks; the two int fields hold 0 until set, and StartDate and
        /// EndDate are separate from StartPublishDate and EndPublishDate.
        /// </summary>
        public struct DB_ZALTEREX_Seasons : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public int LeagueID;
            public DateTime StartDate;
            public DateTime EndDate;
            public int ChampionAnglerID;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Adds FirstName, LastName, Number, Hometown and four int counters plus WinningsAmount;
        /// Number is a string, so values such as "07" keep their leading zero and sort as text
        /// rather than numerically.
        /// </summary>
        public struct DB_ZALTEREX_Anglers : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string FirstName;
            public string LastName;
            public string Number;
            public string Hometown;
            /// <summary>
            /// TournamentCount, Day2Cuts, Day3Cuts and Wins are independent ints; nothing in this
            /// struct derives one from another or checks that Wins stays at or below
            /// TournamentCount.
            /// </summary>
            public int TournamentCount;
            public int Day2Cuts;
            public int Day3Cuts;
            public int Wins;
            public double WinningsAmount;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Adds RegistrationDate and VerificationCode after Code and has no Name or Description
        /// field, unlike most of the other DB_ZALTEREX_ structs.
        /// </summary>
        public struct DB_ZALTEREX_Devices : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public DateTime RegistrationDate;
            public string VerificationCode;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Adds Name, Description, Location, StartDate, EndDate, PenaltyMode as a string and
        /// WinningAnglerID as an int, which is 0 until assigned.
        /// </summary>
        public struct DB_ZALTEREX_Events : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public string Location;
            public DateTime StartDate;
            public DateTime EndDate;
            public string PenaltyMode;
            public int WinningAnglerID;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Field list is identical to DB_ZALTEREX_EventDays, including StartDateTime and
        /// EndDateTime, so the two can be converted by copying each field.
        /// </summary>
        public struct DB_ZALTEREX_EventRounds : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public DateTime StartDateTime;
            public DateTime EndDateTime;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Same fields, in the same order, as DB_ZALTEREX_EventRounds.
        /// </summary>
        public struct DB_ZALTEREX_EventDays : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public DateTime StartDateTime;
            public DateTime EndDateTime;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Adds PenaltyType as a string, Duration as an int and Weight as a double;
        /// DB_DraviNia_ZALTEREX_event_penalties also carries Duration and Weight with the same
        /// types.
        /// </summary>
        public struct DB_ZALTEREX_Penalties : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public string PenaltyType;
            public int Duration;
            public double Weight;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Uses StartTime and EndTime rather than the StartDateTime and EndDateTime names of rounds
        /// and days, and adds PostPeriodScoringWindow as an int; code that maps between these
        /// structs must translate the names.
        /// </summary>
        public struct DB_ZALTEREX_EventPeriods : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string Code;
            public string Name;
            public string Description;
            public DateTime StartTime;
            public DateTime EndTime;
            public int PostPeriodScoringWindow;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Has none of the shared DB_ZALTEREX_ blocks: a lowercase id, six int ID fields, IsActive
        /// as a string and two DateTime stamps named LastUpdated and DateCreated.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_active_devices : IFormattable, IEnumerable
        {
            public int id;
            public int DeviceID;
            public int AnglerID;
            public int EventID;
            public int EventRoundID;
            public int EventDayID;
            public int EventPeriodID;
            public string IsActive;
            public DateTime LastUpdated;
            public DateTime DateCreated;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// IsActive is an int here, unlike the string IsActive in most structs, and the bait field
        /// is spelled BaitcategoryID, while score_history uses BaitCategoryID, so mapping fields by
        /// exact name does not pair those two.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_scores : IFormattable, IEnumerable
        {
            public int id;
            public int AnglerID;
            public int EventID;
            public int EventRoundID;
            public int EventDayID;
            public int EventPeriodID;
            public int FishSpeciesID;
            public double Weight;
            public int BaitcategoryID;
            public int BaitID;
            public int AreaID;
            public int CoverID;
            public int DeviceID;
            /// <summary>
            /// TimestampGMT is stored as given; the struct does not set its DateTimeKind, so any
            /// conversion to or from UTC happens in the code that fills it.
            /// </summary>
            public DateTime TimestampGMT;
            public double Latitude;
            public double Longitude;
            public int IsActive;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            /// <summary>
            /// C# structs default to sequential layout, so fields sit in declaration order and
            /// Depth follows ModifyDate; moving it changes the layout seen by marshaling or any
            /// positional mapping.
            /// </summary>
            public double Depth;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Repeats the scores fields apart from Latitude, Longitude, IsActive and Depth, and adds
        /// ScoreID plus DateCreated, DateUpdated, DateDeleted, ActionDate and ActionDeviceID;
        /// unassigned date fields read as DateTime.MinValue.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_score_history : IFormattable, IEnumerable
        {
            public int id;
            public int ScoreID;
            public int AnglerID;
            public int EventID;
            public int EventRoundID;
            public int EventDayID;
            public int EventPeriodID;
            public int FishSpeciesID;
            public double Weight;
            public int BaitCategoryID;
            public int BaitID;
            public int AreaID;
            public int CoverID;
            public int DeviceID;
            public DateTime TimestampGMT;
            public DateTime DateCreated;
            public DateTime DateUpdated;
            public DateTime DateDeleted;
            public DateTime ActionDate;
            public int ActionDeviceID;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Active is a string in this struct, while Active is an int in the DB_ZALTEREX_ structs,
        /// so status comparisons written for one type do not compile against the other without
        /// change.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_event_penalties : IFormattable, IEnumerable
        {
            public int id;
            public int PenaltyID;
            public int AnglerID;
            public int EventID;
            public int EventRoundID;
            public int EventDayID;
            public int EventPeriodID;
            public int DeviceID;
            public DateTime TimestampGMT;
            public double Latitude;
            public double Longitude;
            public int Duration;
            public double Weight;
            public string Active;
            public DateTime DateCreated;
            public DateTime DateUpdated;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Same fields as DB_DraviNia_ZALTEREX_position_tracking except that this struct has no
        /// DeviceID.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_event_locations : IFormattable, IEnumerable
        {
            public int id;
            public int AnglerID;
            public int EventID;
            public int EventRoundID;
            public int EventDayID;
            public int EventPeriodID;
            public DateTime TimestampGMT;
            public double Latitude;
            public double Longitude;
            public int IsActive;
            public DateTime CreateDate;
            public DateTime ModifyDate;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Four ints only; Sequence holds 0 until assigned, so an unset row and a row with sequence
        /// 0 look the same.
        /// </summary>
        public struct DB_DraviNia_related_ZALTEREX_xref_info : IFormattable, IEnumerable
        {
            public int id;
            public int ContentID;
            public int RelatedID;
            public int Sequence;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Same as DB_DraviNia_ZALTEREX_event_locations with DeviceID added between EventPeriodID
        /// and TimestampGMT.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_position_tracking : IFormattable, IEnumerable
        {
            public int id;
            public int AnglerID;
            public int EventID;
            public int EventRoundID;
            public int EventDayID;
            public int EventPeriodID;
            public int DeviceID;
            public DateTime TimestampGMT;
            public double Latitude;
            public double Longitude;
            public int IsActive;
            public DateTime CreateDate;
            public DateTime ModifyDate;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Only an angler ID and a Weight double; DB_DraviNia_ZALTEREX_Leaderboard_Stats carries
        /// the same ID with more weight fields.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_Leaderboard : IFormattable, IEnumerable
        {
            public int AnglerID;
            public double Weight;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Totalfish is an int while every weight value is a double; the struct only stores these
        /// numbers and computes none of them.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_Leaderboard_Stats : IFormattable, IEnumerable
        {
            public int AnglerID;
            public string AnglerName;
            public double TotalWeight;
            public double AverageWeight;
            public int Totalfish;
            public double MaxWeight;
            public double MinWeight;
            public double StdDevWeight;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Uses RoundID and DayID, not the EventRoundID and EventDayID names used in the other
        /// DB_DraviNia_ structs.
        /// </summary>
        public struct DB_DraviNia_zalterex_event_round_day_info : IFormattable, IEnumerable
        {
            public int id;
            public int EventID;
            public int RoundID;
            public int DayID;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Has the leading block up to Byline but no Code, then GlobalMessage and 24 separate
        /// per-angler message fields, followed by the same StartTime, EndTime and
        /// PostPeriodScoringWindow fields as DB_ZALTEREX_EventPeriods.
        /// </summary>
        public struct DB_ZALTEREX_iPadMessages : IFormattable, IEnumerable
        {
            public int ID;
            public string Category;
            public string Filename;
            public string Keywords;
            public string LinkLine;
            public string Headline;
            public string Byline;
            public string GlobalMessage;
            /// <summary>
            /// The per-angler messages are distinct fields from Angler1_Message to
            /// Angler24_Message, not an array, so choosing one by number needs a switch or
            /// reflection, and a 25th angler needs a new field.
            /// </summary>
            public string Angler1_Message;
            public string Angler2_Message;
            public string Angler3_Message;
            public string Angler4_Message;
            public string Angler5_Message;
            public string Angler6_Message;
            public string Angler7_Message;
            public string Angler8_Message;
            public string Angler9_Message;
            public string Angler10_Message;
            public string Angler11_Message;
            public string Angler12_Message;
            public string Angler13_Message;
            public string Angler14_Message;
            public string Angler15_Message;
            public string Angler16_Message;
            public string Angler17_Message;
            public string Angler18_Message;
            public string Angler19_Message;
            public string Angler20_Message;
            public string Angler21_Message;
            public string Angler22_Message;
            public string Angler23_Message;
            public string Angler24_Message;
            public DateTime StartTime;
            public DateTime EndTime;
            public int PostPeriodScoringWindow;
            public string IsActive;
            public string Unused1;
            public string Unused2;
            public int Unused3;
            public DateTime StartPublishDate;
            public DateTime EndPublishDate;
            public DateTime CreateDate;
            public DateTime ModifyDate;
            public int Active;
            public int locked;
            public string lockedby;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }

        /// <summary>
        /// Time and Count are both doubles, so a whole count such as 3 is stored as 3.0 and needs a
        /// cast to use as an int.
        /// </summary>
        public struct DB_DraviNia_ZALTEREX_Leaderboard_Penalties_Summary : IFormattable, IEnumerable
        {
            public int AnglerID;
            public double Time;
            public double Count;

            public string ToString(string format, IFormatProvider formatProvider)
            {
                return null;
            }

            public IEnumerator GetEnumerator()
            {
                return null;
            }
        }
    }
}
