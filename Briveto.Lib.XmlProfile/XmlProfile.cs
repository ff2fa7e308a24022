/*
 * Keeps settings in memory as named sections. Each section has its own value, folder, registered
 * count and summary, plus a dictionary of keys; each key carries a value, file details, a
 * registered count and a list of item strings, all stored as text and parsed to decimal on
 * request. Getters return the caller's default when a section or key is absent or the stored text
 * is empty or cannot be parsed, and profile-level setters other than SetSection need the section
 * to exist and otherwise return false. Files are written and read through the nested XmlFormat, a
 * list-based copy that XmlSerializer stores in the Config folder under the common application data
 * folder. LoadProfile merges a file into what is already held, SaveProfile writes what differs
 * from a default profile, and XmlSettings loads default files before the user file and compares
 * against Default when saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Briveto.Lib.XmlProfile
{
	/// <summary>
	/// Holds the profile as sections keyed by name; reading methods fall back to the caller's
	/// default whenever the named section is absent.
	/// </summary>
	public class XmlProfile
    {
        /// <summary>
        /// Uses the default string comparer, so section names that differ only in case are separate
        /// sections.
        /// </summary>
        public Dictionary<string, XmlSection> Sections { get; set; }

        /// <summary>
        /// Returns its argument unchanged, as UrlEncode below does too.
        /// </summary>
        public static string UrlDecode(string encoded)
        {
            return encoded;
        }

        public static string UrlEncode(string decoded)
        {
            return decoded;
        }

        #region 定数
        /// <summary>
        /// Appended to AppRoot, so changing it moves the folder that every profile file is read
        /// from and written to.
        /// </summary>
        public static readonly string _DevVersion = "";     // 開発配置するときはこっち

        /// <summary>
        /// Relative folder placed under the common application data folder; because it has no
        /// leading separator, Path.Combine appends it to that root instead of replacing the root.
        /// </summary>
        public static readonly string AppRoot = "CalraBex\\Calsarix" + _DevVersion;// 配置するときはこっち

		/// <summary>
		/// Subfolder, relative to the common application data folder, where SaveXml and LoadXml
		/// place files; a rooted fileName passed to them replaces this whole path, as Path.Combine
		/// returns the rooted part alone.
		/// </summary>
		public static readonly string ConfigRoot = AppRoot + @"\Config";
		#endregion 定数


		#region XmlProfile用XMl入出力クラス
		/// <summary>
		/// Serializable copy of the profile that uses lists instead of dictionaries, since
		/// XmlSerializer does not handle Dictionary. SaveProfile fills one before writing, and
		/// LoadProfile reads one and copies its contents into the dictionaries.
		/// </summary>
		public class XmlFormat
		{
            /// <summary>
            /// The XmlElement attribute on a list writes each section as a Sections element
            /// directly under the root, with no wrapping element.
            /// </summary>
            [XmlElement]
            public List<XmlSection> Sections { get; set; }
            #region Property
            #endregion Property

            public XmlFormat()
            {
                Sections = new List<XmlSection>();
            }

            /// <summary>
            /// Fields left null are not written at all, because XmlSerializer emits no attribute or
            /// element for a null string.
            /// </summary>
            public void AddSection(string name, string value = null, string folder = null, string registered = null, string summary = null)
            {

                Sections.Add(new XmlSection(name, value, folder, registered, summary));
            }
            #region Method
            /// <summary>
            /// XmlProfileをxmlファイルに書き込む
            /// </summary>
            /// <param name="fileName">書込xmlファイル</param>
            /// <returns>書き込めたらtrue</returns>
            public bool SaveXml(string fileName)
			{
				// Stays false unless Serialize completes; any exception on the way, such as a
				// missing Config folder when the file is opened, is caught and yields false.
				bool returnCode = false;
				try
				{
					XmlSerializer can_serializer = new XmlSerializer(typeof(XmlFormat));
					// Nothing is written when the common application data folder does not exist,
					// and false is returned.
					string WS_CAN_ROOT = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
					DirectoryInfo wids_can_conf = new DirectoryInfo(WS_CAN_ROOT);
					if(wids_can_conf.Exists)
					{
						FileInfo guiUsrConf = new FileInfo(Path.Combine(Path.Combine(WS_CAN_ROOT, ConfigRoot), fileName));
						// The old file is deleted first because OpenOrCreate does not truncate:
						// without this, a shorter document written over a longer one would leave
						// the tail of the old XML behind it.
						if(guiUsrConf.Exists == true)
						{ // ファイルを削除します
							guiUsrConf.Delete();
						}
						using (FileStream fs = guiUsrConf.Open(FileMode.OpenOrCreate, FileAccess.Write))
						{ // プロファイルをファイルに書き込む
							try
							{
								can_serializer.Serialize(fs, this);
								returnCode = true;
							}
							finally { fs.Close(); }
						}
					} // ファイルを開くstream
				}
				catch(Exception ex)
				{
					returnCode = false;
				}
				return returnCode;
			}


			/// <summary>
			/// XmlProfileをxmlファイルから読みこむためのスタティックメソッド
			/// </summary>
			/// <param name="fileName">読込xmlファイル</param>
			/// <returns>読み込んだ値</returns>
			public static XmlFormat LoadXml(string fileName)
			{
				// Every failure path (no common application data folder, no file, unreadable or
				// malformed XML) yields a fresh empty format, so callers never receive null and
				// cannot tell a missing file from an empty one.
				XmlFormat returnValue = new XmlFormat();
				try
				{
					XmlSerializer can_serializer = new XmlSerializer(typeof(XmlFormat));
					string WS_CAN_ROOT = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
					DirectoryInfo wids_can_conf = new DirectoryInfo(WS_CAN_ROOT);
					if(wids_can_conf.Exists)
					{
						FileInfo guiUsrConf = new FileInfo(Path.Combine(Path.Combine(WS_CAN_ROOT, ConfigRoot), fileName));
						if(guiUsrConf.Exists == true)
						{ // ファイルがある場合
							using (FileStream fs = guiUsrConf.Open(FileMode.Open, FileAccess.Read))
							{ // ファイルからプロファイルを読み込む
								try
								{
									// Sections and keys are built through their parameterless
									// constructors, so attributes or elements absent from the file
									// come back as empty strings, and absent items come back as an
									// empty list.
									returnValue = (XmlFormat)can_serializer.Deserialize(fs);
								}
								finally { fs.Close(); }
							}
						} else
						{
							returnValue = new XmlFormat();
						}
					} // ファイルを開くstream
					else
					{
						returnValue = new XmlFormat();
					}
				}
				catch(Exception ex)
				{
					returnValue = new XmlFormat();
				}
				return returnValue;
            }
            #endregion Method

            #region XmlSectionクラス
            /// <summary>
            /// One serialized section: Name, Value, Folder and Registered become attributes of the
            /// Sections element, while Summary and each key become child elements.
            /// </summary>
            public class XmlSection
            {
                #region Property
                [XmlAttribute]
                public string Name { get; set; }
                [XmlAttribute]
                public string Value { get; set; }
                [XmlAttribute]
                public string Folder { get; set; }
                [XmlAttribute]
                public string Registered { get; set; }
                [XmlElement]
                public string Summary { get; set; }
                [XmlElement]
                public List<XmlKey> Keys { get; set; }
                #endregion Property

                /// <summary>
                /// Used by XmlSerializer when reading; these empty strings are what a missing
                /// attribute or element turns into after loading.
                /// </summary>
                public XmlSection()
                {
                    Name = "";
                    Summary = "";
                    Keys = new List<XmlKey>();
                    Value = "";
                    Folder = "";
                    Registered = "";
                }
                /// <summary>
                /// Used when saving; null arguments stay null, so the matching attribute or element
                /// is left out of the file.
                /// </summary>
                public XmlSection(string name, string value = null, string folder = null, string registered = null, string summary = null)
                {
                    Name = name;
                    Summary = summary;
                    Keys = new List<XmlKey>();
                    Value = value;
                    Folder = folder;
                    Registered = registered;
                }
                /// <summary>
                /// The items list is stored by reference, not copied, so the serialized key shares
                /// its list with the caller.
                /// </summary>
                public void AddKey(string key, List<string> items, string registered = null, string path = null, string timestamp = null, string attribute = null, string value = null, string description = null)
                {

                    Keys.Add(new XmlKey(key, items, registered, path, timestamp, attribute, value, description));
                }
                #region XmlKeyクラス
                /// <summary>
                /// One serialized key: Key, Value, Path and Registered are attributes, while
                /// Timestamp, Attribute, Description and each item string are child elements, with
                /// one Items element per string.
                /// </summary>
                public class XmlKey
                {
                    #region Property
                    [XmlAttribute]
                    public string Key { get; set; }
                    [XmlAttribute]
                    public string Value { get; set; }
                    [XmlAttribute]
                    public string Path { get; set; }
                    [XmlElement]
                    public string Timestamp { get; set; }
                    [XmlElement]
                    public string Attribute { get; set; }
                    [XmlAttribute]
                    public string Registered { get; set; }
                    [XmlElement]
                    public List<string> Items { get; set; }
                    [XmlElement]
                    public string Description { get; set; }
                    #endregion Property

                    public XmlKey()
                    {
                        Key = "";
                        Description = "";
                        Value = "";
                        Path = "";
                        Timestamp = "";
                        Attribute = "";
                        Registered = "";
                        Items = new List<string>();
                    }
                    /// <summary>
                    /// Keeps nulls as passed so that absent fields are omitted from the XML; items
                    /// is stored by reference.
                    /// </summary>
                    public XmlKey(string key, List<string> items, string registered = null, string path = null, string timestamp = null, string attribute = null, string value = null, string description = null)
                    {
                        Key = key;
                        Description = description;
                        Value = value;
                        Path = path;
                        Timestamp = timestamp;
                        Attribute = attribute;
                        Registered = registered;
                        Items = items;
                    }

                } // class XmlKey
                #endregion XmlKeyクラス

            } // class XmlSection
            #endregion XmlSectionクラス



        } // class XmlFormat
        #endregion XmlProfile用XMl入出力クラス


        /// <summary>
        /// Section held in memory: section-level Value, Folder, Registered and Summary plus a
        /// dictionary of keys. Getters treat an empty string as unset and return the caller's
        /// default, and most setters skip empty optional arguments, so those fields can be replaced
        /// but not cleared through them.
        /// </summary>
        public class XmlSection
        {
            #region Property

            public string Summary { get; set; }
            public Dictionary<string, XmlKey> Keys { get; set; }

            #endregion Property

            /// <summary>
            /// Every field starts as an empty string, never null, which the Length checks in this
            /// class and in SaveProfile rely on.
            /// </summary>
            public XmlSection()
            {
                Summary = "";
                Keys = new Dictionary<string, XmlKey>();
                Value = "";
                Folder = "";
                Registered = "";
            }
            /// <summary>
            /// Arguments are stored as given, with no empty-string substitution.
            /// </summary>
            public XmlSection(string value, string folder, string registered, string summary)
            {
                Summary = summary;
                Keys = new Dictionary<string, XmlKey>();
                Value = value;
                Folder = folder;
                Registered = registered;
            }

            /// <summary>
            /// Copies each non-empty argument onto the section and returns true if at least one was
            /// copied; empty arguments leave fields untouched. LoadProfile relies on this to merge
            /// a file over existing values, and the profile-level SetSection and
            /// SetSectionRegistered change a single field by passing empty strings for the rest.
            /// </summary>
            public bool SetSection(string value = "", string folder = "", string registered = "", string summary = "")
            {
                bool returnCode = false;

                if(0 < value.Length)
                {
                    Value = value;
                    returnCode = true;
                }
                if(0 < folder.Length)
                {
                    Folder = folder;
                    returnCode = true;
                }
                if(0 < registered.Length)
                {
                    Registered = registered;
                    returnCode = true;
                }
                if (0 < summary.Length)
                {
                    Summary = summary;
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// Merges one loaded key: it creates the key if it is missing, appends items after any
            /// already present, and overwrites only the fields given as non-empty. Loading default
            /// files and then a user file through this method is what places the user's extra items
            /// after the default items. Returns false only for an empty key name.
            /// </summary>
            public bool SetKey(string key, List<string> items, string registered, string path, string timestamp, string attribute, string value = "", string description = "")
            {
                bool returnCode = false;

                if (0 < key.Length)
                {
                    if (false == Keys.ContainsKey(key))
                    {
                        Keys.Add(key, new XmlKey());
                    }

                    Keys[key].Items.AddRange(items);

                    if (0 < registered.Length)
                    {
                        Keys[key].Registered = registered;
                    }

                    if (0 < path.Length)
                    {
                        Keys[key].Path = path;
                    }
                    if (0 < timestamp.Length)
                    {
                        Keys[key].Timestamp = timestamp;
                    }
                    if (0 < attribute.Length)
                    {
                        Keys[key].Attribute = attribute;
                    }
                    if (0 < value.Length)
                    {
                        Keys[key].Value = value;
                    }
                    if (0 < description.Length)
                    {
                        Keys[key].Description = description;
                    }
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// Returns Summary as stored, even when it is empty.
            /// </summary>
            public string GetSummary(string defaultSummary = "")
            {
                return Summary;
            }

            /// <summary>
            /// Removes every key but keeps the section's own fields.
            /// </summary>
            public void ClearKeys()
            {
                Keys.Clear();
            }

            /// <summary>
            /// Returns false when the key is absent, otherwise the result of the removal.
            /// </summary>
            public bool RemoveKey(string key)
            {
                bool returnValue = false;

                if (Keys.ContainsKey(key) == true)
                {
                    returnValue = Keys.Remove(key);
                }

                return returnValue;
            }

            /// <summary>
            /// Unlike the value getters, this returns the stored description even when it is empty;
            /// the default applies only to a missing key.
            /// </summary>
            public string GetDescription(string key, string defaultDescription = "")
            {
                string returnValue = defaultDescription;

                if (Keys.ContainsKey(key) == true)
                {
                    returnValue = Keys[key].Description;
                }

                return returnValue;
            }

            public bool ContainsKey(string key)
            {
                return Keys.ContainsKey(key);
            }

            #region セクション値
            /// <summary>
            /// Section-level value, read by GetSectionString and GetSectionDecimal and written only
            /// through SetSection.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// Creates the key if needed and always overwrites its Value, even with an empty
            /// string; the description is replaced only when non-empty. Returns false only for an
            /// empty key, which is never stored.
            /// </summary>
            public bool SetDatumString(string key, string value, string description = "")
            {
                bool returnCode = false;

                if (0 < key.Length)
                {
                    if (false == Keys.ContainsKey(key))
                    {
                        Keys.Add(key, new XmlKey());
                    }

                    Keys[key].Value = value;

                    if (0 < description.Length)
                    {
                        Keys[key].Description = description;
                    }
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// Stores the decimal's current-culture ToString text; for example, 2.50m becomes
            /// "2.50" where the separator is a dot, keeping the trailing zero because decimal
            /// preserves scale.
            /// </summary>
            public bool SetDatumDecimal(string key, decimal value, string description = "")
            {
                return this.SetDatumString(key, value.ToString(), description);
            }

            /// <summary>
            /// An empty Value gives the default.
            /// </summary>
            public string GetSectionString(string defaultString = "")
            {
                string returnValue = defaultString;
                if (0 < Value.Length)
                {
                    returnValue = Value;
                }

                return returnValue;
            }

            /// <summary>
            /// Parses Value with decimal.TryParse in the current culture; empty or non-numeric text
            /// such as "abc" gives the default.
            /// </summary>
            public decimal GetSectionDecimal(decimal defaultDecimal = 0)
            {
                decimal returnValue = defaultDecimal;
                decimal tmpDecimal;
                if (decimal.TryParse(Value, out tmpDecimal) == true)
                {
                    returnValue = tmpDecimal;
                }

                return returnValue;
            }

            /// <summary>
            /// An empty stored value counts as unset, so after SetDatumString("k", ""),
            /// GetDatumString("k", "x") returns "x".
            /// </summary>
            public string GetDatumString(string key, string defaultString = "")
            {
                string returnValue = defaultString;

                if (Keys.ContainsKey(key) && (0 < Keys[key].Value.Length))
                {
                    returnValue = Keys[key].Value;
                }

                return returnValue;
            }

            /// <summary>
            /// A missing key, or a value TryParse rejects, gives the default; "12.5" yields 12.5
            /// where the decimal separator is a dot.
            /// </summary>
            public decimal GetDatumDecimal(string key, decimal defaultDecimal = 0)
            {
                decimal returnValue = defaultDecimal;
                decimal tmpDecimal;

                if ((Keys.ContainsKey(key)) && (decimal.TryParse(Keys[key].Value, out tmpDecimal) == true))
                {
                    returnValue = tmpDecimal;
                }

                return returnValue;
            }

            #endregion セクション値

            #region フォルダー
            /// <summary>
            /// Section-level folder that GetCombinedFolderPath uses as the base directory.
            /// </summary>
            public string Folder { get; set; }

            /// <summary>
            /// An empty folder is ignored and returns false.
            /// </summary>
            public bool SetFolder(string folder = "")
            {
                bool returnCode = false;

                if (0 < folder.Length)
                {
                    Folder = folder;
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// Records file details for a key, creating the key if needed. Path is always
            /// overwritten, even with an empty string, while timestamp, attribute, value and
            /// description change only when non-empty.
            /// </summary>
            public bool SetFile(string key, string path, string timestamp = "", string attribute = "", string value = "", string description = "")
            {
                bool returnCode = false;

                if (0 < key.Length)
                {
                    
                    if(false == Keys.ContainsKey(key))
                    {
                        Keys.Add(key, new XmlKey());
                    }

                    Keys[key].Path = path;
                    if (0 < timestamp.Length)
                    {
                        Keys[key].Timestamp = timestamp;
                    }
                    if (0 < attribute.Length)
                    {
                        Keys[key].Attribute = attribute;
                    }
                    if (0 < value.Length)
                    {
                        Keys[key].Value = value;
                    }
                    if (0 < description.Length)
                    {
                        Keys[key].Description = description;
                    }
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// An empty Folder gives the default.
            /// </summary>
            public string GetFolder(string defaultFolder = "")
            {
                string returnValue = defaultFolder;
                if (0 < Folder.Length)
                {
                    returnValue = Folder;
                }

                return returnValue;
            }

            /// <summary>
            /// A missing key or an empty Path gives the default.
            /// </summary>
            public string GetPath(string key, string defaultPath = "")
            {
                string returnValue = defaultPath;
                if (Keys.ContainsKey(key) && (0 < Keys[key].Path.Length))
                {
                    returnValue = Keys[key].Path;
                }

                return returnValue;
            }

            /// <summary>
            /// Path is always overwritten, even with an empty string; the timestamp and description
            /// change only when non-empty. Returns false only for an empty key.
            /// </summary>
            public bool SetPath(string key, string Path, string Timestamp = "", string description = "")
            {
                bool returnCode = false;

                if (0 < key.Length)
                {
                    if(false == Keys.ContainsKey(key))
                    {
                        Keys.Add(key, new XmlKey());
                    }
                    Keys[key].Path = Path;
                    if (0 < Timestamp.Length)
                    {
                        Keys[key].Timestamp = Timestamp;
                    }
                    if (0 < description.Length)
                    {
                        Keys[key].Description = description;
                    }
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// A missing key or an empty Timestamp gives the default.
            /// </summary>
            public string GetTimestamp(string key, string defaultTimestamp = "")
            {
                string returnValue = defaultTimestamp;
                if (Keys.ContainsKey(key) && (0 < Keys[key].Timestamp.Length))
                {
                    returnValue = Keys[key].Timestamp;
                }

                return returnValue;
            }

            /// <summary>
            /// A missing key or an empty Attribute gives the default.
            /// </summary>
            public string GetAttribute(string key, string defaultAttribute = "")
            {
                string returnValue = defaultAttribute;
                if (Keys.ContainsKey(key) && (0 < Keys[key].Attribute.Length))
                {
                    returnValue = Keys[key].Attribute;
                }

                return returnValue;
            }

            #endregion フォルダー

            #region キー/インデックス付リスト

            #region 個数
            /// <summary>
            /// Count stored as text; GetSectionRegistered parses it as a decimal.
            /// </summary>
            public string Registered { get; set; }

            /// <summary>
            /// Creates the key if needed and appends items after those already there instead of
            /// replacing them, so calling it twice with [a] leaves [a, a]. Registered, value and
            /// description change only when non-empty.
            /// </summary>
            public bool SetList(string key, List<string> items, string registered = "", string value = "", string description = "")
            {
                bool returnCode = false;

                if (0 < key.Length)
                {
                    if (false == Keys.ContainsKey(key))
                    {
                        Keys.Add(key, new XmlKey());
                    }

                    Keys[key].Items.AddRange(items);
                    if (0 < registered.Length)
                    {
                        Keys[key].Registered = registered;
                    }
                    if (0 < value.Length)
                    {
                        Keys[key].Value = value;
                    }
                    if (0 < description.Length)
                    {
                        Keys[key].Description = description;
                    }
                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// A missing key is created first, whatever the index.
            /// </summary>
            public bool SetItemString(string key, int index, string item, string registered = "")
            {
                bool returnCode = false;

                if (0 < key.Length)
                {
                    if (false == Keys.ContainsKey(key))
                    {
                        Keys.Add(key, new XmlKey());
                    }

                    // An index inside the list replaces that item, and -1 or exactly Count
                    // appends. Any other index, such as 5 on a two-item list or -2, changes
                    // nothing but still returns true. Example: on [a, b], index 1 gives [a, item]
                    // and index 2 gives [a, b, item].
                    if((0 <= index) && (index < Keys[key].Items.Count))
                    {
                        Keys[key].Items[index] = item;
                    }
                    else if((-1 == index) || (Keys[key].Items.Count == index))
                    {
                        Keys[key].Items.Add(item);
                    }

                    returnCode = true;
                }

                return returnCode;
            }

            /// <summary>
            /// Passes the decimal's ToString text, so the index rules are those of SetItemString.
            /// </summary>
            public bool SetItemDecimal(string key, int index, decimal item)
            {
                return this.SetItemString(key, index, item.ToString());
            }

            /// <summary>
            /// Parses Registered in the current culture; empty or non-numeric text gives the
            /// default.
            /// </summary>
            public decimal GetSectionRegistered(decimal defaultRegistered = 0)
            {
                decimal returnValue = defaultRegistered;
                decimal tmpDecimal;

                if (decimal.TryParse(Registered, out tmpDecimal) == true)
                {
                    returnValue = tmpDecimal;
                }

                return returnValue;
            }

            /// <summary>
            /// A missing key, or a Registered text TryParse rejects, gives the default.
            /// </summary>
            public decimal GetItemRegistered(string key, decimal defaultRegistered = 0)
            {
                decimal returnValue = defaultRegistered;
                decimal tmpDecimal;

                if ((Keys.ContainsKey(key)) && (decimal.TryParse(Keys[key].Registered, out tmpDecimal) == true))
                {
                    returnValue = tmpDecimal;
                }

                return returnValue;
            }

            /// <summary>
            /// Returns -1 for a missing key, so callers can tell it apart from a key whose list is
            /// empty (0).
            /// </summary>
            public int GetItemsCount(string key)
            {
                int returnValue = -1;

                if (Keys.ContainsKey(key) == true)
                {
                    returnValue = Keys[key].Items.Count;
                }

                return returnValue;
            }

            /// <summary>
            /// An index outside 0 to Count-1, or an empty item, gives the default.
            /// </summary>
            public string GetItemString(string key, int index, string defaultString = "")
            {
                string returnValue = defaultString;

                if ((Keys.ContainsKey(key)) && (0 <= index) && (index < Keys[key].Items.Count))
                {
                    if(0 < Keys[key].Items[index].Length)
                    {
                        returnValue = Keys[key].Items[index];
                    }
                }

                return returnValue;
            }

            /// <summary>
            /// An out-of-range index, or an item TryParse rejects, gives the default.
            /// </summary>
            public decimal GetItemDecimal(string key, int index, decimal defaultDecimal = 0)
            {
                decimal returnValue = defaultDecimal;
                decimal tmpDecimal;

                if (Keys.ContainsKey(key) && (0 <= index) && (index < Keys[key].Items.Count))
                {
                    if (decimal.TryParse(Keys[key].Items[index], out tmpDecimal) == true)
                    {
                        returnValue = tmpDecimal;
                    }
                }

                return returnValue;
            }
            #endregion 個数

            #endregion キー/インデックス付リスト

            #region XmlKeyクラス
            /// <summary>
            /// Data for one key: a value, file details (Path, Timestamp, Attribute), and a
            /// registered text with an item list. The parameterless constructor fills every string
            /// with "" and creates an empty list, and the getters and SaveProfile depend on that
            /// when they read Length.
            /// </summary>
            public class XmlKey
            {
                #region Property
                public string Description { get; set; }
                #endregion Property
                public XmlKey()
                {
                    Description = "";
                    Value = "";
                    Path = "";
                    Timestamp = "";
                    Attribute = "";
                    Registered = "";
                    Items = new List<string>();
                }
                /// <summary>
                /// Stores items by reference and the strings as given, without replacing null with
                /// an empty string.
                /// </summary>
                public XmlKey(List<string> items, string registered, string path, string timestamp, string attribute, string value = "", string description = "")
                {
                    Description = description;
                    Value = value;
                    Path = path;
                    Timestamp = timestamp;
                    Attribute = attribute;
                    Registered = registered;
                    Items = items;
                }

                public string Value { get; set; }

                #region ファイルのプロパティ
                public string Path { get; set; }
                public string Timestamp { get; set; }
                public string Attribute { get; set; }
                #endregion ファイルのプロパティ

                #region キー/インデックス付リストのプロパティ
                public string Registered { get; set; }
                public List<string> Items { get; set; }

                #endregion キー/インデックス付リストのプロパティ


            } // class XmlKey
            #endregion


        }

        //XmlProfileクラスのコンストラクタ
        public XmlProfile()
		{
            // Starts empty; sections appear only through SetSection or LoadProfile.
            Sections = new Dictionary<string, XmlSection>();

		} // XmlProfile.XmlProfile

        /// <summary>
        /// The only profile-level setter that creates a missing section; it then updates the
        /// summary only when non-empty and always returns true, even if nothing changed.
        /// </summary>
        public bool SetSection(string name, string summary = "")
        {
            if (false == this.Sections.ContainsKey(name))
            {
                this.Sections.Add(name, new XmlSection());
            }
            this.Sections[name].SetSection("", "", "", summary);
            return true;
        }

        /// <summary>
        /// A missing section gives the default; an existing section returns its Summary even when
        /// it is empty.
        /// </summary>
        public string GetSummary(string name, string defaultSummary = "")
        {
            string returnValue = defaultSummary;

            if (this.Sections.ContainsKey(name))
            {
               returnValue = Sections[name].GetSummary(defaultSummary);
            }

            return returnValue;

        }

        /// <summary>
        /// A missing section gives the default; otherwise the result follows
        /// XmlSection.GetDescription.
        /// </summary>
        public string GetDescription(string name, string key, string defaultDescription = "")
        {
            string returnValue = defaultDescription;

            if (this.Sections.ContainsKey(name))
            {
                returnValue = Sections[name].GetDescription(key, defaultDescription);
            }

            return returnValue;
        }

        public bool ContainsSection(string name)
        {
            return this.Sections.ContainsKey(name);
        }

        /// <summary>
        /// False when either the section or the key is absent.
        /// </summary>
        public bool RemoveKey(string name, string key)
        {
            bool returnValue = false;

            if (this.Sections.ContainsKey(name))
            {
                returnValue = Sections[name].RemoveKey(key);
            }

            return returnValue;
        }

        public bool ContainsKey(string name, string key)
        {

            bool returnCode = false;
            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].ContainsKey(key);
            }

            return returnCode;
        }

        #region セクション値
        /// <summary>
        /// Returns false without creating anything when the section is absent, so SetSection or
        /// LoadProfile has to create it first.
        /// </summary>
        public bool SetDatumString(string name, string key, string value, string description = "")
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].SetDatumString(key, value, description);
            }
            
            return returnCode;
        }

        /// <summary>
        /// Same section rule as SetDatumString; the decimal is stored as its current-culture text.
        /// </summary>
        public bool SetDatumDecimal(string name, string key, decimal value, string description = "")
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].SetDatumDecimal(key, value, description);
            }

            return returnCode;
        }

        /// <summary>
        /// A missing section gives the default, and so does an empty section value.
        /// </summary>
        public string GetSectionString(string name, string defaultString = "")
        {
            string returnValue = defaultString;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetSectionString(defaultString);
            }

            return returnValue;
        }

        public decimal GetSectionDecimal(string name, decimal defaultDecimal = 0)
        {
            decimal returnValue = defaultDecimal;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetSectionDecimal(defaultDecimal);
            }

            return returnValue;
        }

        /// <summary>
        /// A stored value of exactly one space is turned into "", so a caller reads an empty string
        /// where an empty stored value would have given the default. The same mapping applies when
        /// the key is missing and the default itself is " ", but not when the section is missing.
        /// </summary>
        public string GetDatumString(string name, string key, string defaultString = "")
        {
            string returnValue = defaultString;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetDatumString(key, defaultString);
                if (0 == string.Compare(returnValue, " "))
                {
                    returnValue = "";
                }
            }
            return returnValue;
        }

        /// <summary>
        /// A missing section, a missing key, or text TryParse rejects gives the default.
        /// </summary>
        public decimal GetDatumDecimal(string name, string key, decimal defaultDecimal = 0)
        {
            decimal returnValue = defaultDecimal;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetDatumDecimal(key, defaultDecimal);
            }
            return returnValue;
        }

        #endregion セクション値

        #region フォルダー
        /// <summary>
        /// A missing section, or an empty Folder, gives the default.
        /// </summary>
        public string GetFolder(string name, string defaultFolder = "")
        {
            string returnValue = defaultFolder;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetFolder(defaultFolder);
            }

            return returnValue;
        }

        /// <summary>
        /// A missing section, a missing key, or an empty Path gives the default.
        /// </summary>
        public string GetPath(string name, string key, string defaultPath = "")
        {
            string returnValue = defaultPath;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetPath(key, defaultPath);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns false for a missing section; the key itself is created by XmlSection.SetPath.
        /// </summary>
        public bool SetPath(string name, string key, string Path, string TimeStamp = "", string description = "")
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].SetPath(key, Path, TimeStamp, description);
            }
            return returnCode;
        }

        /// <summary>
        /// 指定したファイルのフルパスを返す
        /// </summary>
        /// <param name="name">セクション</param>
        /// <param name="key">キー名</param>
        /// <param name="addDir">サブディレクトリ</param>
        /// <param name="defaultFolder">デフォルトフォルダー</param>
        /// <param name="defaultPath">デフォルトパス</param>
        /// <returns>フルパス名</returns>
        public string GetCombinedFolderPath(string name, string key, string addDir = "", string defaultFolder = "", string defaultPath ="")
        {
            // A//BとA/Bを両吸収
            string returnValue = System.IO.Path.Combine(defaultFolder, defaultPath);
            // Without the section, the result is defaultFolder combined with defaultPath, and
            // addDir is not included. With the section, folder and path each fall back to their
            // defaults separately: for example, folder C:\Data, addDir sub and path a.txt give
            // C:\Data\sub\a.txt, and a rooted stored path such as D:\x.txt replaces everything
            // before it, as Path.Combine does.
            if (this.Sections.ContainsKey(name))
            {
                returnValue = System.IO.Path.Combine(System.IO.Path.Combine(Sections[name].GetFolder(defaultFolder), addDir), Sections[name].GetPath(key, defaultPath));
            }
            return returnValue;
        }

        #endregion フォルダー

        #region キー/インデックス付きリスト
        /// <summary>
        /// Stores the count's text as the section's Registered; returns true exactly when the
        /// section exists, since the text of a decimal is never empty.
        /// </summary>
        public bool SetSectionRegistered(string name, decimal registered)
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].SetSection("", "", registered.ToString(), "");
            }
            return returnCode;
        }

        /// <summary>
        /// Sets a key's Registered, creating the key if needed, by passing SetList an empty list so
        /// that no items are appended.
        /// </summary>
        public bool SetItemRegistered(string name, string key, decimal registered)
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                List<string> tmpItems = new List<string>();

                returnCode = this.Sections[name].SetList(key, tmpItems, registered.ToString(), "", "");
            }
            return returnCode;
        }

        /// <summary>
        /// The section must exist; the key and index rules are those of XmlSection.SetItemString.
        /// </summary>
        public bool SetItemString(string name, string key, int index, string item)
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].SetItemString(key, index, item, "");
            }
            return returnCode;
        }

        /// <summary>
        /// The section must exist; the decimal is stored as its ToString text under SetItemString's
        /// index rules.
        /// </summary>
        public bool SetItemDecimal(string name, string key, int index, decimal item)
        {

            bool returnCode = false;

            if (this.Sections.ContainsKey(name))
            {
                returnCode = this.Sections[name].SetItemDecimal(key, index, item);
            }
            return returnCode;
        }

        /// <summary>
        /// A missing section, or a Registered text that does not parse, gives the default.
        /// </summary>
        public decimal GetSectionRegistered(string name, decimal defaultRegistered = 0)
        {
            decimal returnValue = defaultRegistered;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetSectionRegistered(defaultRegistered);
            }
            return returnValue;
        }

        /// <summary>
        /// A missing section, a missing key, or a Registered text that does not parse gives the
        /// default.
        /// </summary>
        public decimal GetItemRegistered(string name, string key, decimal defaultRegistered = 0)
        {
            decimal returnValue = defaultRegistered;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetItemRegistered(key, defaultRegistered);
            }
            return returnValue;
        }

        /// <summary>
        /// -1 covers both a missing section and a missing key.
        /// </summary>
        public int GetItemsCount(string name, string key)
        {
            int returnValue = -1;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetItemsCount(key);
            }

            return returnValue;
        }

        /// <summary>
        /// A missing section, a missing key, an out-of-range index or an empty item gives the
        /// default.
        /// </summary>
        public string GetItemString(string name, string key, int index, string defaultString = "")
        {
            string returnValue = defaultString;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetItemString(key, index, defaultString);
            }
            return returnValue;
        }

        /// <summary>
        /// A missing section, a missing key, an out-of-range index or unparsable text gives the
        /// default.
        /// </summary>
        public decimal GetItemDecimal(string name, string key, int index, decimal defaultDecimal = 0)
        {
            decimal returnValue = defaultDecimal;
            if (this.Sections.ContainsKey(name))
            {
                returnValue = this.Sections[name].GetItemDecimal(key, index, defaultDecimal);
            }

            return returnValue;
        }
        #endregion キー/インデックス付きリスト

        #region XMLファイルIO
        /// <summary>
        /// Merges a file into the current sections instead of replacing them: sections and keys not
        /// in the file are kept, non-empty fields from the file overwrite existing ones, and items
        /// are appended. A missing or unreadable file arrives as an empty format, so the method
        /// still returns true; false comes only from an exception during the merge.
        /// </summary>
        public bool LoadProfile(string fileName)
		{
			try
			{
				XmlFormat xmlProfile = XmlFormat.LoadXml(fileName);
                foreach(XmlFormat.XmlSection section in xmlProfile.Sections)
                {
                    #region 読み込んだファイルを統合する
                    if(false == Sections.ContainsKey(section.Name))
                    {
                        Sections.Add(section.Name, new XmlSection());
                    }
                    // The empty strings that deserialization left for absent fields are skipped by
                    // SetSection, so they do not erase values from files loaded earlier.
                    Sections[section.Name].SetSection(section.Value, section.Folder, section.Registered, section.Summary);

                    foreach (XmlFormat.XmlSection.XmlKey key in section.Keys)
                    {
                        // SetKey rejects keys whose name is empty in the file, so they are
                        // skipped.
                        Sections[section.Name].SetKey(key.Key, key.Items, key.Registered, key.Path, key.Timestamp, key.Attribute, key.Value, key.Description); 
                    }
                    #endregion

                }// foreach(XmlFormat.XmlSection section in xmlProfile.Sections)

                return true;
			}
			catch(Exception ex)
			{
				return false;
			}
		}

        /// <summary>
        /// XmlProfileを設定ファイルに出力する
        /// </summary>
        /// <param name="fileName">出力ファイル名</param>
        /// <param name="defaultProfile">デフォルト設定(ここに記録されている項目は出力しない)</param>
        /// <returns></returns>
        public bool SaveProfile(string fileName, XmlProfile defaultProfile = null)
		{
			try
			{
				XmlFormat xmlProfile = new XmlFormat();
                // Without a default, an empty profile is used, so every section takes the first
                // branch and is written in full.
                if(defaultProfile == null)
                {
                    defaultProfile = new XmlProfile();
                }
                foreach (string key in Sections.Keys)
                { // このプロファイルの全セクションを出力
                    // This is the index the section for this name will receive once it is added.
                    // AddKey below targets xmlProfile.Sections[section], which is right only
                    // because AddSection for this name always runs before the first AddKey and no
                    // other section is added in between.
                    int section = xmlProfile.Sections.Count;
                    #region キーがデフォルトに無い場合
                    // Here empty strings become null so those fields are left out of the file, and
                    // every key goes out with all of its items.
                    if (false == defaultProfile.Sections.ContainsKey(key))
                    { // このクラスにはあるけど、defaultには無い場合は無条件に出力
                        string wValue = null;
                        if (0 < Sections[key].Value.Length)
                        {
                            wValue = Sections[key].Value;
                        }
                        string wFolder = null;
                        if (0 < Sections[key].Folder.Length)
                        {
                            wFolder = Sections[key].Folder;
                        }
                        string wRegistered = null;
                        if (0 < Sections[key].Registered.Length)
                        {
                            wRegistered = Sections[key].Registered;
                        }
                        string wSummary = null;
                        if (0 < Sections[key].Summary.Length)
                        {
                            wSummary = Sections[key].Summary;
                        }
                        xmlProfile.AddSection(key, wValue, wFolder, wRegistered, wSummary);
                        foreach (string sub in Sections[key].Keys.Keys)
                        {
                            string subRegistered = null;
                            if (0 < Sections[key].Keys[sub].Registered.Length)
                            {
                                subRegistered = Sections[key].Keys[sub].Registered;
                            }
                            string subPath = null;
                            if (0 < Sections[key].Keys[sub].Path.Length)
                            {
                                subPath = Sections[key].Keys[sub].Path;
                            }
                            string subTimestamp = null;
                            if (0 < Sections[key].Keys[sub].Timestamp.Length)
                            {
                                subTimestamp = Sections[key].Keys[sub].Timestamp;
                            }
                            string subAttribute = null;
                            if (0 < Sections[key].Keys[sub].Attribute.Length)
                            {
                                subAttribute = Sections[key].Keys[sub].Attribute;
                            }
                            string subDatum = null;
                            if (0 < Sections[key].Keys[sub].Value.Length)
                            {
                                subDatum = Sections[key].Keys[sub].Value;
                            }
                            string subDescription = null;
                            if (0 < Sections[key].Keys[sub].Description.Length)
                            {
                                subDescription = Sections[key].Keys[sub].Description;
                            }
                            xmlProfile.Sections[section].AddKey(sub, Sections[key].Keys[sub].Items, subRegistered, subPath, subTimestamp, subAttribute, subDatum, subDescription);
                        }
                    }
                    #endregion
                    #region キーがデフォルトにもある場合はデフォルトとの違いを出す
                    else
                    {
                        // Tracks whether this section has been appended yet, so it is added at
                        // most once, whether a changed field or a key causes it.
                        bool saveFlag = false;
                        
                        string sValue = null;
                        // A field is carried only when its text differs from the default's. An
                        // empty current value, even if it differs, fails the IsNullOrEmpty test
                        // below, so it never counts as a change on its own.
                        if (0 != string.Compare(defaultProfile.Sections[key].Value, Sections[key].Value))
                        {
                            sValue = Sections[key].Value;
                        }
                        string sFolder = null;
                        if (0 != string.Compare(defaultProfile.Sections[key].Folder, Sections[key].Folder))
                        {
                            sFolder = Sections[key].Folder;
                        }
                        string sRegistered = null;
                        if (0 != string.Compare(defaultProfile.Sections[key].Registered, Sections[key].Registered))
                        {
                            sRegistered = Sections[key].Registered;
                        }
                        string sSummary = null;
                        if (0 != string.Compare(defaultProfile.Sections[key].Summary, Sections[key].Summary))
                        {
                            sSummary = Sections[key].Summary;
                        }

                        // セクション情報のいずれかがデフォルトと違う場合は、registeredを先に登録しておく
                        if ((false == string.IsNullOrEmpty(sValue)) || (false == string.IsNullOrEmpty(sFolder)) || (false == string.IsNullOrEmpty(sRegistered)) || (false == string.IsNullOrEmpty(sSummary)))
                        {
                            xmlProfile.AddSection(key, sValue, sFolder, sRegistered, sSummary);
                            saveFlag = true;
                        }

                        foreach (string sub in Sections[key].Keys.Keys)
                        {
                            // When the section has not been added yet, it is added here with no
                            // fields before the key is written.
                            if(false == defaultProfile.Sections[key].Keys.ContainsKey(sub))
                            {// デフォルトに無い場合は無条件にそのサブキーを登録
                                if(false == saveFlag)
                                {
                                    xmlProfile.AddSection(key);
                                    saveFlag = true;
                                }
                                string subRegistered = null;
                                if (0 < Sections[key].Keys[sub].Registered.Length)
                                {
                                    subRegistered = Sections[key].Keys[sub].Registered;
                                }
                                string subPath = null;
                                if (0 < Sections[key].Keys[sub].Path.Length)
                                {
                                    subPath = Sections[key].Keys[sub].Path;
                                }
                                string subTimestamp = null;
                                if (0 < Sections[key].Keys[sub].Timestamp.Length)
                                {
                                    subTimestamp = Sections[key].Keys[sub].Timestamp;
                                }
                                string subAttribute = null;
                                if (0 < Sections[key].Keys[sub].Attribute.Length)
                                {
                                    subAttribute = Sections[key].Keys[sub].Attribute;
                                }
                                string subDatum = null;
                                if (0 < Sections[key].Keys[sub].Value.Length)
                                {
                                    subDatum = Sections[key].Keys[sub].Value;
                                }
                                string subDescription = null;
                                if (0 < Sections[key].Keys[sub].Description.Length)
                                {
                                    subDescription = Sections[key].Keys[sub].Description;
                                }
                                xmlProfile.Sections[section].AddKey(sub, Sections[key].Keys[sub].Items, subRegistered, subPath, subTimestamp, subAttribute, subDatum, subDescription);
                            }
                            else
                            {// デフォルトに有る場合は違いがあるものだけを登録する


                                // Keys found in both places save the items beyond the default's
                                // items, because loading appends them to the default items.
                                List<string> tmpNothing =  new List<string>();
                                List<string> curItems = Sections[key].Keys[sub].Items;
                                List<string> defItems = defaultProfile.Sections[key].Keys[sub].Items;
                                // Items are saved only when the current list starts with the
                                // default's list. For example, default [a, b] with current [a, b,
                                // c] saves [c], while current [b] or [x, y] saves nothing, so the
                                // item list alone gives no reason to write the key.
                                if ((defItems.Count <= curItems.Count) && curItems.Take(defItems.Count).SequenceEqual(defItems))
                                {
                                    tmpNothing = curItems.GetRange(defItems.Count, curItems.Count - defItems.Count);
                                }
                                string subRegistered = null;
                                if (0 != string.Compare(defaultProfile.Sections[key].Keys[sub].Registered, Sections[key].Keys[sub].Registered))
                                {
                                    subRegistered = Sections[key].Keys[sub].Registered;
                                }
                                string subPath = null;
                                if (0 != string.Compare(defaultProfile.Sections[key].Keys[sub].Path, Sections[key].Keys[sub].Path))
                                {
                                    subPath = Sections[key].Keys[sub].Path;
                                }
                                string subTimestamp = null;
                                if (0 != string.Compare(defaultProfile.Sections[key].Keys[sub].Timestamp, Sections[key].Keys[sub].Timestamp))
                                {
                                    subTimestamp = Sections[key].Keys[sub].Timestamp;
                                }
                                string subAttribute = null;
                                if (0 != string.Compare(defaultProfile.Sections[key].Keys[sub].Attribute, Sections[key].Keys[sub].Attribute))
                                {
                                    subAttribute = Sections[key].Keys[sub].Attribute;
                                }
                                string subDatum = null;
                                if (0 != string.Compare(defaultProfile.Sections[key].Keys[sub].Value, Sections[key].Keys[sub].Value))
                                {
                                    subDatum = Sections[key].Keys[sub].Value;
                                }
                                string subDescription = null;
                                if (0 != string.Compare(defaultProfile.Sections[key].Keys[sub].Description, Sections[key].Keys[sub].Description))
                                {
                                    subDescription = Sections[key].Keys[sub].Description;
                                }
                                // The key is written only if some field differs or extra items
                                // exist; unchanged keys are left out, so loading the defaults and
                                // then this file brings them back from the defaults.
                                if ((false == string.IsNullOrEmpty(subRegistered)) || (false == string.IsNullOrEmpty(subPath)) || (false == string.IsNullOrEmpty(subTimestamp)) || (false == string.IsNullOrEmpty(subAttribute)) || (false == string.IsNullOrEmpty(subDatum)) || (false ==string.IsNullOrEmpty(subDescription)) || (0 < tmpNothing.Count))
                                {
                                    if (false == saveFlag)
                                    {
                                        xmlProfile.AddSection(key);
                                        saveFlag = true;
                                    }
                                    xmlProfile.Sections[section].AddKey(sub, tmpNothing, subRegistered, subPath, subTimestamp, subAttribute, subDatum, subDescription);
                                }
                            }


                        } // foreach (string sub in Sections[key].Keys.Keys)
                    }
                    #endregion
                }

				// The result is SaveXml's; an exception while building the format returns false
				// instead.
				return xmlProfile.SaveXml(fileName);
			}
			catch(Exception ex)
			{
				return false;
			}
		}
        #endregion XMLファイルIO


    } // class XmlProfile




    /// <summary>
    /// Pairs a profile with the files it is layered on. Default files are loaded into this object,
    /// and separately into Default, with the user file on top; saving writes what differs from
    /// Default.
    /// </summary>
    public class XmlSettings : XmlProfile
    {
        /// <summary>
        /// File that LoadSettings and SaveSettings use when they are given no other name.
        /// </summary>
        public String FileName;

        /// <summary>
        /// Loaded in array order, so where files set the same non-empty field the later file wins,
        /// and items accumulate across them.
        /// </summary>
        public string[] DefaultFiles;

        /// <summary>
        /// Holds only the defaults; it stays empty until LoadDefault runs, and SaveSettings
        /// compares against it.
        /// </summary>
        public XmlProfile Default = new XmlProfile();

        public XmlSettings(string fileName, string[] defaultFiles)
        {
            this.FileName = fileName;
            this.DefaultFiles = defaultFiles;
        }

        /// <summary>
        /// Has to run before SaveSettings, otherwise Default is empty and every section is saved in
        /// full; the results of the individual loads are discarded.
        /// </summary>
        public void LoadDefault()
        {
            foreach (string file in this.DefaultFiles)
            {
                this.Default.LoadProfile(file);
            }
        }

        /// <summary>
        /// Loads the default files into this profile and then the user file over them. Only the
        /// last load's result is returned, and it is true even when that file does not exist,
        /// because LoadXml then returns an empty format. Calling this twice appends all items
        /// again, since each load merges.
        /// </summary>
        public bool LoadSettings(string currentFile = "")
        {
            bool returnValue = false;
            foreach (string file in this.DefaultFiles)
            {
                this.LoadProfile(file);
            }
            // An empty currentFile selects FileName.
            if (0 < currentFile.Length)
            {
                returnValue = this.LoadProfile(currentFile);
            }
            else
            {
                returnValue = this.LoadProfile(this.FileName);
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the difference from Default to currentFile, or to FileName when currentFile is
        /// empty.
        /// </summary>
        public bool SaveSettings(string currentFile = "")
        {
            bool returnValue = false;
            if (0 < currentFile.Length)
            {
                returnValue = this.SaveProfile(currentFile, this.Default);
            }
            else
            {
                returnValue = this.SaveProfile(this.FileName, this.Default);
            }

            return returnValue;
        }
    }
}
