/*
 * Tests for frmhiscores against a temporary INI score table, for INIFile parsing and saving, and
 * for the online score calls. The online tests point WebRequest.DefaultWebProxy at a local
 * listener that answers one HTTP request.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalraVan;
using JaltaVan.Configuration;
using Xunit;

public class HighScoreTests
{
    private static string TableFile()
    {
        string file = Path.GetTempFileName();
        // Ten entries, P1=1000 down to P10=100.
        File.WriteAllText(file, "[Scores]\n" + string.Concat(Enumerable.Range(1, 10).Select(i => "P" + i + "=" + (1100 - i * 100) + "\n")));
        return file;
    }

    private static string[] Rows(frmhiscores form)
    {
        ListView list = form.Controls.OfType<ListView>().Single();
        return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text).ToArray();
    }

    [Fact]
    public void PostedScoreTakesItsPlaceIsShownAndSaved()
    {
        string file = TableFile();
        using (frmhiscores form = new frmhiscores(0, file))
        {
            // 850 lands between 900 and 800, and the table stays at ten, so P10 drops out. The
            // non-ASCII name checks the file round trip.
            form.PostScore("Zoë", 850);
            string[] expected = { "P1=1000", "P2=900", "Zoë=850", "P3=800", "P4=700", "P5=600", "P6=500", "P7=400", "P8=300", "P9=200" };
            Assert.Equal(expected, Rows(form));
            // A second form reading the same file proves the table was saved.
            using (frmhiscores reopened = new frmhiscores(0, file))
                Assert.Equal(expected, Rows(reopened));
        }
        File.Delete(file);
    }

    [Fact]
    public void EligibleGivesThePositionAboveAllBetweenAndZeroBelowAll()
    {
        string file = TableFile();
        using (frmhiscores form = new frmhiscores(0, file))
        {
            // 5000 beats every entry and gets 1, 850 gets 3, and 50 is below all ten of a full
            // table so it gets 0.
            Assert.Equal(1, form.IsEligible(5000));
            Assert.Equal(3, form.IsEligible(850));
            Assert.Equal(0, form.IsEligible(50));
        }
        File.Delete(file);
    }

    [Fact]
    public void IniLoadsSectionsValuesCommentsAndSavesTheSame()
    {
        string file = Path.GetTempFileName();
        // Covers a key before any section, a section with an end-of-line comment, spaces around
        // '=' and a comment line.
        File.WriteAllText(file, "top=1\n[First]  ; first section\nAlpha = 1\n; a comment\n[Second]\nbeta=two\n");
        INIFile ini = new INIFile(file);
        // Section and key lookups ignore case.
        Assert.Equal("1", ini["FIRST"]["alpha"].Value);
        Assert.Equal("two", ini["second"]["BETA"].Value);
        Assert.Equal("; first section", ini["First"].eolComment);
        // The comment line is kept as an item of the section above it.
        Assert.Equal("; a comment", ini["First"].INIItems.OfType<INIComment>().Single().Comment);

        ini.SaveINI(file);
        INIFile reloaded = new INIFile(file);
        Func<INIFile, string[]> dump = f => f.Sections.Select(s => s.Name + s.eolComment + ":" + string.Join(",", s.INIItems)).ToArray();
        Assert.Equal(dump(ini), dump(reloaded));
        // The key that came before any section is stored under the section named
        // cINIFilecsGlobals.
        Assert.Equal("1", reloaded["cINIFilecsGlobals"]["top"].Value);
        File.Delete(file);
    }

    // answers one request through a proxy listener on 127.0.0.1 and returns its request line.
    private static string Serve(string answer, Action call)
    {
        // Port 0 lets the system pick a free port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        IWebProxy old = WebRequest.DefaultWebProxy;
        // Requests sent through a proxy carry the full URL in their request line, so the listener
        // sees the host and query.
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        string requestLine = null;
        Task server = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream);
                requestLine = reader.ReadLine();
                // Skips the headers up to the blank line that ends them.
                while (reader.ReadLine() != "") { }
                // The answer is ASCII, so its character count equals the byte count sent as
                // Content-Length.
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n" + answer);
                stream.Write(reply, 0, reply.Length);
            }
        });
        try
        {
            call();
            // The wait makes sure the server task has stored requestLine before it is returned.
            Assert.True(server.Wait(5000));
        }
        finally
        {
            // Restoring the proxy even on failure keeps later requests from going to a stopped
            // listener.
            WebRequest.DefaultWebProxy = old;
            listener.Stop();
        }
        return requestLine;
    }

    [Fact]
    public void InternetScoresAskAndSubmitToTheScoreServer()
    {
        using (frmhiscores form = new frmhiscores(7, TableFile()))
        {
            string sent = Serve("OK", () => form.SubmitInternetScore("A&B", 1234));
            // The hash is the hex MD5 of game id, name and score, with the '&' in the name sent as
            // a space: "7A B1234".
            string hash = string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("7A B1234")).Select(b => b.ToString("x2")));
            // The trailing space marks the end of the URL before the HTTP version.
            Assert.Contains("scores.example/hiscore/hiscores.php?action=submit&gameid=7&name=A%20B&score=1234&hashvalue=" + hash + " ", sent);

            int position = 0;
            sent = Serve("3", () => position = form.IsEligible_Internet(500));
            Assert.Contains("action=eligible&score=500&gameid=7", sent);
            Assert.Equal(3, position);
            // A server answer of 11 yields 0, while 3 came back as 3.
            Serve("11", () => position = form.IsEligible_Internet(500));
            Assert.Equal(0, position);
        }
    }
}
