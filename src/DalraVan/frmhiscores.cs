/*
 * Shows a high-score dialog backed by the "Scores" section of an INI file. Each line there is a
 * name=score pair, and the order of lines in the file is the ranking. PostScore inserts a score
 * into the in-memory list, rewrites the section, saves the file and refreshes the ListView. Other
 * methods query and submit scores to a web service over HTTP GET, using gamewebid to identify the
 * game. The constructors call InitializeComponent before Loadhighscores because Showhighscores
 * fills lvwscores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using JaltaVan.Configuration;
using System.Net;
using System.Security.Cryptography;
using System.Diagnostics;
namespace DalraVan
{
    public partial class frmhiscores : Form
    {
        public string downloadURL(string fromURL) 
        {
            WebClient webclient = new WebClient();
            UTF8Encoding utf8 = new UTF8Encoding();            
            // Downloads the whole response as bytes and decodes it as UTF-8. Any network error
            // goes straight to the caller.
            return utf8.GetString( webclient.DownloadData ( fromURL));
        }
        public int IsEligible_Internet(int score)
        {
            // asks the internet site if this score is eligible for the High Scores list
            string eligibleURL = "http://scores.example/hiscore/hiscores.php?action=eligible&score=" + 
                score.ToString() + "&gameid=" + gamewebid.ToString();
            Debug.Print(eligibleURL);
            string result = downloadURL(eligibleURL);
            // The response must be an integer, or Int32.Parse throws. Any position outside 1 to 10
            // is reported as 0, so 11 becomes 0.
            int position = Int32.Parse(result);
            if (position > 10 || position < 1)
                return 0;
            else
                return position;            
        }

        public void SubmitInternetScore(string Name, int score)
        {
            Name = Name.Replace('&', ' ');
            // The name is joined to the other parts without separators. For example, id 7, name
            // "Ann" and score 120 hash "7Ann120". Spaces replacing '&' are in both the hash and
            // the name that is sent.
            string tohash = gamewebid.ToString() + Name + score.ToString();
            string hashvalue = PhpCompatible.Md5Hash(tohash);
            string URLDownload = "http://scores.example/hiscore/hiscores.php?action=submit" +
                "&gameid=" + gamewebid.ToString() +
                "&name=" + Uri.EscapeDataString(Name) +
                "&score=" + score.ToString() +
                "&hashvalue=" + hashvalue;
            downloadURL(URLDownload);
        }
        public int IsEligible(int score)
        {
            // returns 0 if not eligable, else returns the position...
            int position = 0;
            // Assumes the list runs from highest score to lowest and returns the 1-based position
            // of the first entry with a lower score. An equal score does not qualify. For scores
            // 500, 300, 100, a score of 300 gives 3.
            foreach (HighScoreItem item in HighScores )
            {
                position++;
                if (item.Score < score)
                {
                    return position;
                }
            }
            return 0;
        }
        public void PostScore(string Name, int score)
        {
            LinkedListNode<HighScoreItem> CurNode = HighScores.First;
            while (CurNode != null)
            {
                if (CurNode.Value.Score < score)
                {
                    // Values are shifted from the tail back toward the insert point, so the last
                    // entry's value drops off and the list keeps its length. For 500, 300, 100,
                    // posting 400 gives 500, 400, 300.
                    LinkedListNode<HighScoreItem> InsertNode = CurNode;
                    CurNode = HighScores.Last;
                    while(CurNode != InsertNode)
                    {
                        CurNode.Value = CurNode.Previous.Value;
                        CurNode = CurNode.Previous;
                    }
                    InsertNode.Value = new HighScoreItem(Name, score);
                    // Setting CurNode to null ends the outer loop after one insertion.
                    CurNode = null;
                }
                if (CurNode != null) CurNode = CurNode.Next;
            }
            INISection scores = hiscoreINI["Scores"];
            // Clear also removes any comments in the section. The entries are then rewritten in
            // list order, and that order becomes the ranking on the next load.
            scores.INIItems.Clear();
            foreach (HighScoreItem item in HighScores)
                scores.INIItems.Add(new INIDataItem(item.Name, item.Score.ToString()));
            hiscoreINI.SaveINI(hiscoreINIfile);
            Showhighscores();
        }

        public string getdefaultINIFilename()
        {

            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hiscores.ini");

        }
        private int gamewebid = -1;
        
        private string hiscoreINIfile = "";
        private INIFile hiscoreINI = null;
        private LinkedList<HighScoreItem> HighScores;
        public frmhiscores(int webid)
        {
            gamewebid = webid;
            InitializeComponent();
            hiscoreINIfile = getdefaultINIFilename();
            Loadhighscores(hiscoreINIfile);
        }
        public frmhiscores(int webid,string INIFilename)
        {
            gamewebid = webid;
            InitializeComponent();
            hiscoreINIfile = INIFilename;
            Loadhighscores(INIFilename);        


        }
        private void Loadhighscores(string INIFilename)
        {
            hiscoreINI = new INIFile(INIFilename);
            HighScores = new LinkedList<HighScoreItem>();
            // If the file is missing, LoadINI loads nothing, and the indexer creates an empty
            // "Scores" section, giving an empty list. A value that is not numeric makes
            // Int32.Parse throw.
            foreach (INIDataItem DI in hiscoreINI["Scores"].getValues())
            {                
                HighScores.AddLast(new HighScoreItem(DI.Name, Int32.Parse(DI.Value)));
            }
            Showhighscores();
        }
        private void Showhighscores()
        {
            lvwscores.Items.Clear();
            foreach (HighScoreItem item in HighScores)
            {
                lvwscores.Items.Add(new ListViewItem(new string[] { item.Name, item.Score.ToString() }));
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private class HighScoreItem : IComparable<HighScoreItem>
        {
  
        public string Name {
                    get;
                    set;
                }
                public int Score {
                    get;
                    set;
                }
                public HighScoreItem(string pName, int pScore) {
                    Name = pName;
                    Score = pScore;    
                }

                int IComparable<HighScoreItem>.CompareTo(HighScoreItem other) {
                    // Orders items by ascending score, and equal scores compare as 0.
                    return Score.CompareTo(other.Score);
                }
            }
        public sealed class PhpCompatible
        {
            public static string Md5Hash(string text)
            {
                     MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                     byte[] hashBytes= md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                     StringBuilder hash = new StringBuilder();
                     for (int i = 0; i < hashBytes.Length; i++)
                     {
                         // Writes each byte as two lowercase hex digits, so the 16-byte MD5 result
                         // becomes 32 characters.
                         hash.AppendFormat("{0:x2}", hashBytes[i]);
                     }
                     return hash.ToString();
 }
        }

    }
}
