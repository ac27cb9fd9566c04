using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TormeTo.Winamp2WMP.Tests
{
    public class LibraryTests
    {
        private static DataRow Playlist(Form1 _Form, string _Title)
        {
            // Single throws if the title is absent or appears twice.
            return _Form.MT.dtPlaylistList.Rows.Cast<DataRow>().Single(r => (string)r["playlistName"] == _Title);
        }

        /// <summary>
        /// Both settings variants must lead the reader to ml/playlists.xml.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("playlists.xml")]
        public void WinampReadFindsPlaylistsThroughTheSettingsFileAndTheirTracks(string _SettingsXmlFileName)
        {
            using (LibraryFolder lib = new LibraryFolder())
            {
                lib.WriteWinampSettings(_SettingsXmlFileName);
                lib.Write("ml/playlists.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<playlists playlists=\"2\">\n"
                    + "<playlist filename=\"plf1.m3u8\" title=\"Rock\" id=\"{1}\" songs=\"2\" seconds=\"380\"/>\n"
                    + "<playlist filename=\"plf2.m3u8\" title=\"Pop\" id=\"{2}\" songs=\"1\" seconds=\"200\"/>\n</playlists>\n");
                // Brackets and an ampersand in the path must survive the read unchanged.
                lib.Write("ml/plf1.m3u8", "#EXTM3U\n#EXTINF:200,Abba - Waterloo\nMusic\\Abba\\Gold [Live]\\Waterloo & more.mp3\n"
                    + "#EXTINF:180,Queen - Bohemian Rhapsody\nMusic\\Queen\\Opera\\Bohemian Rhapsody.mp3\n");
                lib.Write("ml/plf2.m3u8", "#EXTM3U\n#EXTINF:200,Abba - Waterloo\nMusic\\Abba\\Gold [Live]\\Waterloo & more.mp3\n");
                Form1 form = new Form1();

                form.MT.ReadWinampXML();

                // Track counts are stored as strings.
                Assert.Equal("2", Playlist(form, "Rock")["trackCount"]);
                Assert.Equal("1", Playlist(form, "Pop")["trackCount"]);
                // Waterloo is in both playlists yet gives one row: 2 Rock + 1 Pop entries make 2
                // tracks.
                Assert.Equal(2, form.MT.dtTracksInPlaylists.Rows.Count);
                // The relative m3u entry is expected as a path rooted at C:\.
                DataRow drShared = form.MT.dtTracksInPlaylists.Select("filePath = 'C:\\Music\\Abba\\Gold [Live]\\Waterloo & more.mp3'").Single();
                Assert.True(((Hashtable)drShared["playlistName"]).ContainsKey("Rock") && ((Hashtable)drShared["playlistName"]).ContainsKey("Pop"));
                // Artist and track are split from the EXTINF title at " - ".
                Assert.Equal(new object[] { "Abba", "Waterloo", "Abba - Waterloo" }, new[] { drShared["artistName"], drShared["trackName"], drShared["artistAndTrack"] });
            }
        }

        [Fact]
        public void iTunesReadFindsTracksWithTheirFilesAndPlaylistsWithTheirCounts()
        {
            using (LibraryFolder lib = new LibraryFolder())
            {
                string sSong = lib.Root + "/Abba/Gold/Dancing Queen.mp3";
                // Track 5 has no file, yet it still gets a row and counts toward Library.
                lib.WriteiTunesLibrary(new[] { new[] { "5", "Radio", "", "Stream", null }, new[] { "7", "Abba", "Gold", "Dancing Queen", sSong },
                    new[] { "9", "Queen", "Opera", "Love", lib.Root + "/Queen/Opera/Love.mp3" } }, new[] { "Library", "5", "7", "9" }, new[] { "Party", "7" });
                Form1 form = new Form1();

                form.MT.ReadiTunesXML();

                DataRow drTrack = form.MT.dtTracksInPlaylists.Select("trackID = '7'").Single();
                // Separators are normalized, since the read path may use backslashes.
                Assert.Equal(sSong, ((string)drTrack["filePath"]).Replace('\\', '/'));
                Assert.Equal("Abba - Dancing Queen", drTrack["artistAndTrack"]);
                // Hashtable key order is not defined, so the keys are sorted first.
                Assert.Equal(new[] { "Library", "Party" }, ((Hashtable)drTrack["playlistName"]).Keys.Cast<string>().OrderBy(k => k));
                Assert.Equal(3, form.MT.dtTracksInPlaylists.Rows.Count);
                Assert.Equal("3", Playlist(form, "Library")["trackCount"]);
                Assert.Equal("1", Playlist(form, "Party")["trackCount"]);
            }
        }

        [Fact]
        public void ReadClickedInTheWindowFillsTheGridAndTheLog()
        {
            using (LibraryFolder lib = new LibraryFolder())
            {
                lib.WriteiTunesLibrary(new[] { new[] { "7", "Abba", "Gold", "Waterloo", lib.Root + "/Abba/Gold/Waterloo.mp3" } },
                    new[] { "Library", "7" }, new[] { "Party", "7" });
                using (Window window = new Window())
                {
                    window.Click(() => window.Form.btnRead);

                    // The read runs on a worker thread, so the test polls until the grid shows
                    // both playlists.
                    Assert.True(window.WaitFor(() => window.On(() => window.Form.dgvPlaylists.Rows.Count) == 2));
                    Assert.Contains("iTunes library found: " + lib.Root + "\\iTunes\\iTunes Music Library.xml", window.Log());
                    Assert.Contains("Read 2 playlists, 1 tracks", window.Log());
                }
            }
        }
    }
}
