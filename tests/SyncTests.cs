using System.IO;
using System.Linq;
using TormeTo.Winamp2WMP.MediaTools;
using Xunit;

namespace TormeTo.Winamp2WMP.Tests
{
    public class SyncTests
    {
        private static string Sync(Form1 _Form, clsMediaTool.RunModeEnum _RunMode)
        {
            _Form.MT.SyncPlaylists(_RunMode);
            // The last log line is the sync summary.
            return _Form.lstLog.Items.Cast<string>().Last();
        }

        private static Form1 ReadLibrary(LibraryFolder _Lib)
        {
            string sAbba = _Lib.Write("music/Abba/Gold/Dancing Queen.mp3", "abba");
            string sQueen = _Lib.Write("music/Queen/Opera/Love.mp3", "queen");
            string sSkipped = _Lib.Write("music/Skip/Me/Not.mp3", "skip");
            // Track 4's file is never written, so it counts as Missing; track 3 sits only in a
            // playlist that is not synced.
            _Lib.WriteiTunesLibrary(new[] { new[] { "1", "Abba", "Gold", "Dancing Queen", sAbba }, new[] { "2", "Queen", "Opera", "Love", sQueen },
                new[] { "3", "Skip", "Me", "Not", sSkipped }, new[] { "4", "Gone", "Lost", "Gone", _Lib.Root + "/music/Gone/Lost/Gone.mp3" } },
                new[] { "Library", "1", "2", "4" }, new[] { "Party: Mix", "1" }, new[] { "Unchosen", "3" });
            Form1 form = new Form1();
            form.MT.ReadiTunesXML();
            // The sync flag is a string column.
            form.MT.dtPlaylistList.Select("playlistName = 'Unchosen'").Single()["sync"] = "false";
            return form;
        }

        [Fact]
        public void AnticipateWritesNothingAndUpdateCopiesTheChosenPlaylistsOnce()
        {
            using (LibraryFolder lib = new LibraryFolder())
            {
                Form1 form = ReadLibrary(lib);
                string sCard = Directory.CreateDirectory(Path.Combine(lib.Root, "card")).FullName;
                // The tool appends paths straight to DriveSource, so it ends with a backslash.
                form.MT.DriveSource = sCard + "\\";

                // Counts are per playlist entry: Library 1, 2, 4 plus Party 1 give four entries,
                // three present and one missing.
                Assert.Equal("mediaTool.SyncPlaylists End: NewCopy 3, ModifiedFile 0, CopyNotRequired 0, Missing 1", Sync(form, clsMediaTool.RunModeEnum.Anticipated));
                Assert.Empty(Directory.GetFileSystemEntries(sCard));

                Sync(form, clsMediaTool.RunModeEnum.Update);
                Assert.Equal("abba", File.ReadAllText(sCard + "/Abba/Gold/Dancing Queen.mp3"));
                Assert.Equal("queen", File.ReadAllText(sCard + "/Queen/Opera/Love.mp3"));
                // Files go under artist and album folders, and the colon is dropped from the
                // playlist file name.
                Assert.Equal(new[] { "Abba", "Library.m3u", "Party Mix.m3u", "Queen" }, Directory.GetFileSystemEntries(sCard).Select(Path.GetFileName).OrderBy(s => s));

                Assert.Equal("mediaTool.SyncPlaylists End: NewCopy 0, ModifiedFile 0, CopyNotRequired 3, Missing 1", Sync(form, clsMediaTool.RunModeEnum.Update));
                // Playlist lines hold only file names, and the missing track is left out.
                Assert.Equal(new[] { "Dancing Queen.mp3", "Love.mp3" }, File.ReadAllLines(sCard + "/Library.m3u"));
                Assert.Equal(new[] { "Dancing Queen.mp3" }, File.ReadAllLines(sCard + "/Party Mix.m3u"));

                File.AppendAllText(lib.Root + "/music/Queen/Opera/Love.mp3", " live");
                // Only Queen changed; the two Abba entries need no copy.
                Assert.Equal("mediaTool.SyncPlaylists End: NewCopy 0, ModifiedFile 1, CopyNotRequired 2, Missing 1", Sync(form, clsMediaTool.RunModeEnum.Update));
                Assert.Equal("queen live", File.ReadAllText(sCard + "/Queen/Opera/Love.mp3"));
            }
        }

        [Fact]
        public void UpdateToACardFolderThatDoesNotExistCopiesNothing()
        {
            using (LibraryFolder lib = new LibraryFolder())
            {
                Form1 form = ReadLibrary(lib);
                // Mixed separators, with a folder that is never created.
                form.MT.DriveSource = lib.Root + "/nocard\\";

                Sync(form, clsMediaTool.RunModeEnum.Update);

                // The missing card folder is logged per target folder, and nothing is created.
                Assert.Contains("ERROR! DriveDoesNotExist: " + lib.Root + "/nocard\\Abba\\Gold\\", form.lstLog.Items.Cast<string>());
                Assert.False(Directory.Exists(lib.Root + "/nocard"));
            }
        }

        [Fact]
        public void StopInTheWindowEndsARunningUpdate()
        {
            using (LibraryFolder lib = new LibraryFolder())
            {
                // Forty tracks leave time to press Stop while the update is still copying.
                string[][] sTracks = Enumerable.Range(1, 40).Select(i => new[] { i.ToString(), "A" + i, "B" + i, "T" + i, lib.Write("music/A" + i + "/B" + i + "/T.mp3", "t") }).ToArray();
                lib.WriteiTunesLibrary(sTracks, new[] { "All" }.Concat(sTracks.Select(t => t[0])).ToArray());
                string sCard = Directory.CreateDirectory(Path.Combine(lib.Root, "card")).FullName;
                using (Window window = new Window())
                {
                    window.Click(() => window.Form.btnRead);
                    // The drive text is set only after the read has finished and re-enabled the
                    // buttons.
                    window.WaitFor(() => window.On(() => window.Form.btnUpdate.Enabled));
                    window.On(() => window.Form.txtDriveSource.Text = sCard + "\\");

                    window.Click(() => window.Form.btnUpdate);
                    window.WaitFor(() => window.Log().Any(l => l.StartsWith("NewCopy")));
                    window.Click(() => window.Form.btnStop);

                    Assert.True(window.WaitFor(() => window.On(() => window.Form.btnUpdate.Enabled && !window.Form.btnStop.Enabled)));
                    Assert.Contains("Sync stopped", window.Log());
                    // At least one file was copied before Stop, and not all forty.
                    Assert.InRange(Directory.GetFiles(sCard, "*.mp3", SearchOption.AllDirectories).Length, 1, 39);
                }
            }
        }
    }
}
