using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JaltaVan.Configuration {
    
    /// <summary>
    /// INIItem Abstract Class, provides the basic implementations for both strings and Settings.
    /// </summary>
    public abstract class INIItem {
        /// <summary>
        /// Converts the INIItem to a string representation.
        /// </summary>
        /// <returns>A string representation of the INIItem</returns>
        public abstract override String ToString();
    }
    /// <summary>
    /// Represents a name/value setting in an INI file.
    /// </summary>
    public class INIDataItem : INIItem {
        public String Name {
            set;
            get;
        }
        public String Value {
            set;
            get;
        }
               

        public override String ToString() {
            return Name + "=" + Value;
        }
        public INIDataItem(String pName, String pValue) {
            Name = pName;
            Value = pValue;
        }
    }

    /// <summary>
    /// An INIComment represents a comment INI item.
    /// </summary>
    public class INIComment : INIItem {
        ///<summary>
        /// Comment is the Comment.
        ///</summary>
        public string Comment {
            set;
            get;
        }
        public INIComment(string pComment) {
            Comment = pComment;
        }
        public override string ToString() {
            return Comment;
        }


    }

    /// <summary>
    /// An INISection represents a Section on the INI file- a set of Settings with a Section name.
    /// </summary>
    public class INISection {
        public List<INIItem> INIItems;
        public String Name {
            get;
            set;
        }
        
        public String eolComment {
            get;
            set;
        }

        public INISection(string pName, string peolComment, List<INIItem> Values) {
            Name = pName;
            INIItems = Values;
            // Null becomes empty so SaveINI can read its Length.
            if (peolComment == null)
                peolComment = "";
            eolComment = peolComment;
        }        
        /// <summary>
        /// The String index of this section returns the data item with the index of index
        /// </summary>
        /// <returns>INISetting with Name == index. returns a new one if none found.</returns>
        public INIDataItem this[String index, String defaultvalue] {
            // Unlike the one-argument indexer, a missing item is returned with the default but not
            // added, so changes to it are not saved.
            get {
                INIDataItem result = (from w in getValues()
                                      where (w.Name.Equals(index,StringComparison.OrdinalIgnoreCase))
                                      select w).FirstOrDefault();                
                if (result == null) {
                    result = new INIDataItem(index, defaultvalue);
                }
                return result;
            }
        }        
        /// <summary>
        /// Returns the data item at this index (this is case insensitive)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public INIDataItem this[String index] {
            get {
                INIDataItem result = (from w in getValues()
                                      where (w.Name.Equals(index, StringComparison.OrdinalIgnoreCase))
                                      select w).FirstOrDefault();
                // A plain read adds an empty entry, so looking up a missing key changes the
                // section and SaveINI writes "key=".
                if (result == null) {
                    result = new INIDataItem(index, "");
                    INIItems.Add(result);
                }
                return result;
            }
            set {
                // Only the first case-insensitive match is removed, and the new item goes to the
                // end, so the entry moves. The index, not value.Name, picks what is removed.
                INIItem dupitem = (from w in getValues()
                                   where (w.Name.Equals(index, StringComparison.OrdinalIgnoreCase))
                                   select w).FirstOrDefault();
                if (dupitem != null)
                    INIItems.Remove(dupitem);
                INIItems.Add(value);

            }

        }
        /// <summary>
        /// Returns only the items in this section that are data items.
        /// </summary>
        /// <returns>A set of values in this section.</returns>
        public IEnumerable<INIDataItem> getValues() {
            // Lazy, so adding or removing INIItems while iterating the result throws
            // InvalidOperationException.
            foreach (INIItem w in INIItems) {
                INIDataItem inidata = w as INIDataItem;
                if (inidata != null)
                    yield return inidata;
            }
        }

        public override String ToString() {
            return "[" + Name + "] (" + getValues().Count().ToString() + " Values, " 
                                        + (INIItems.Count() - getValues().Count()).ToString() + " Comments.";
        }
    }
    /// <summary>
    /// INIFile - A class to read and write INI files.
    /// </summary>
    public class INIFile {
        public List<INISection> Sections {
            get;
            set;
        }

        public INIFile() {
            Sections = new List<INISection>();
        }

        public INIFile(String filename) {
            Sections = new List<INISection>();
            LoadINI(filename);
        }
        /// <summary>
        /// Returns a match section by index.
        /// </summary>
        /// <param name="index">The section index</param>
        /// <returns>An INISection if found, else a new INISection.</returns>
        public INISection this[String index] {
            get {                
                INISection result = (from w in Sections
                                     where (w.Name.Equals(index, StringComparison.OrdinalIgnoreCase))
                                     select w).FirstOrDefault();
                // Reading a missing section adds it, so a later save writes an empty header for
                // it.
                if (result == null) {
                    result = new INISection(index, "", new List<INIItem>());
                    Sections.Add(result);
                }
                return result;
            }
            set {
                INISection dupsection = (from w in Sections
                                         where (w.Name.Equals(index, StringComparison.OrdinalIgnoreCase))
                                         select w).FirstOrDefault();
                // Replacing a section moves it to the end of the file.
                if (dupsection != null)
                    Sections.Remove(dupsection);
                Sections.Add(value);
            }
        }
        
        private static INIDataItem ParseINIValue(string valueline) {
            // Splits at the first '=', so "a=b=c" gives name "a" and value "b=c"; lines without
            // '=', including blank ones, give null and are dropped.
            int equalspos = valueline.IndexOf('=');
            String variablename = "";
            String variablevalue = "";
            if (equalspos == -1)
                return null;
            else {
                variablename = valueline.Substring(0, equalspos).Trim();
                variablevalue = valueline.Substring(equalspos + 1).Trim();
                // all we do is save it.
                return new INIDataItem(variablename, variablevalue);
            }
        }

        /// <summary>
        /// Loads an INI file from the specified filename.
        /// </summary>
        /// <param name="Filename">The filename of the INI to load.</param>

        public void LoadINI(String Filename) {
            // we will just return if the file cannot be loaded.
            if (!System.IO.File.Exists(Filename))
                return;
            // The reader detects a byte order mark and falls back to UTF-8 without one.
            using (System.IO.StreamReader sr = new System.IO.StreamReader(System.IO.File.OpenRead(Filename), true)) {
                LoadINI(sr);
                sr.Close();
            }             
        }

        public void LoadINI(String Filename, System.Text.Encoding pEncoding) {            
            // No existence check here, so a missing file throws FileNotFoundException.
            using (System.IO.StreamReader sr = new System.IO.StreamReader(System.IO.File.OpenRead(Filename), pEncoding)) {
                LoadINI(sr);
                sr.Close();
            }     
        }

        public void LoadINI(System.IO.StreamReader fromstream) {
            String working = null;
            // Replaces all sections, so loading into a filled INIFile discards its previous
            // content.
            Sections = new List<INISection>();
            // globals section, for Globals.
            INISection GlobalsSection = new INISection("cINIFilecsGlobals", "", new List<INIItem>());
            // Items before the first header go into a section with a reserved name; it is put
            // first only when non-empty, and SaveINI writes it without a header so these lines
            // round-trip.
            INISection Curset = GlobalsSection;
            while ((working = fromstream.ReadLine()) != null) {
                // Lines are trimmed, so indentation is lost on save.
                working = working.Trim();
                // now we just have to parse the event, whatever it is.                    
                if (working.StartsWith("[") && working.IndexOf(']') > -1) {
                    // Name is the text between '[' and the first ']': "[Scores] ;top" gives
                    // "Scores" and eolComment ";top". The ';' search covers the whole line,
                    // including inside the brackets.
                    string sectionname = working.Substring(1, working.IndexOf(']') - 1);
                    String eolComment = "";
                    if (working.IndexOf(';') > -1)
                        eolComment = working.Substring(working.IndexOf(';'));
                    Curset = new INISection(sectionname, eolComment, new List<INIItem>());
                    //line is a section
                    Sections.Add(Curset);
                } else if (working.StartsWith(";")) {
                    // Comment.
                    Curset.INIItems.Add(new INIComment(working));
                } else {
                    // item
                    INIDataItem sitem = ParseINIValue(working);
                    if (sitem != null)
                        Curset.INIItems.Add(sitem);
                }



            }
            if (GlobalsSection.INIItems.Count() > 0)
                Sections.Insert(0, GlobalsSection);


        }

            /// <summary>
            ///  Saves the INI File to the specifed Filename.
            ///  </summary>
            ///  <param name="filename">the filename to save the INI to.</param>
        public void SaveINI(string filename) {
            // File.Create truncates an existing file; this UTF8Encoding writes no byte order mark.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.File.Create(filename), new System.Text.UTF8Encoding())) {
                SaveINI(sw);
                sw.Close();
            }
        }
        /// <summary>
        /// Saves the INI file to the specified filename, with the specified encoding.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="pEncoding">The encoding to use.</param>
        public void SaveINI(string filename, System.Text.Encoding pEncoding) {
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.File.Create(filename), pEncoding)) {
                SaveINI(sw);
                sw.Close();
            }
        }
        public void SaveINI(System.IO.StreamWriter tostream) {            
            foreach (INISection w in Sections) {
                // Case-insensitive, so a real section with the reserved name would also be saved
                // without its header.
                if (!w.Name.Equals("cINIFilecsGlobals",StringComparison.OrdinalIgnoreCase)) {
                    tostream.Write("[" + w.Name + "]");
                    if (w.eolComment.Length > 0) 
                        tostream.WriteLine("  " + w.eolComment);                        
                    else
                        tostream.WriteLine();
                }
                foreach (INIItem iit in w.INIItems) {
                    // Data items come out as name=value and comments verbatim; blank lines read in
                    // are not kept.
                    tostream.WriteLine(iit.ToString());
                }
            }
        }

    }
}
