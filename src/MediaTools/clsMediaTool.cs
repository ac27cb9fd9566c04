/*
 * Reads a Winamp playlists.xml with its .m3u files, or an iTunes library XML, into two DataTables,
 * then copies the tracks of selected playlists to a target drive. dtPlaylistList gets one row per
 * playlist, and its Sync value picks which playlists are synced. dtTracksInPlaylists gets one row
 * per track, whose playlistName cell holds a Hashtable keyed by the titles of every playlist the
 * track belongs to. SyncPlaylists joins the two tables through that Hashtable, so one of the read
 * methods must fill them first. mainForm must be set before these calls, because their log and
 * error output goes through it.
 */
namespace TormeTo.Winamp2WMP.MediaTools
{
	using TormeTo.Winamp2WMP.Customutils;
	using System;
	using System.Collections;
	using System.Data;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;

	/// <summary>
	/// Holds both tables, the target drive and the stop flag that a sync run shares between calls.
	/// </summary>
	internal class clsMediaTool
	{
		/// <summary>
		/// Prefixes the start and end log lines of the public routines.
		/// </summary>
		private const string thisName = "mediaTool";
		/// <summary>
		/// Used only by SyncPlaylists, to create the artist\album folders on the target.
		/// </summary>
		private TormeTo.Winamp2WMP.Customutils.clsCustomUtils CU = new TormeTo.Winamp2WMP.Customutils.clsCustomUtils();
		private System.Environment.SpecialFolder sfMyMusic = System.Environment.SpecialFolder.MyMusic;

		public Form1 mainForm;
		/// <summary>
		/// Columns are added on first use by dtPlaylistListInit; an iTunes read adds rows here
		/// without clearing it.
		/// </summary>
		public DataTable dtPlaylistList = new DataTable("PlaylistList");

		/// <summary>
		/// Winamp rows are unique by filePath, iTunes rows by trackID; the playlistName cell of
		/// each row holds a Hashtable of playlist titles.
		/// </summary>
		public DataTable dtTracksInPlaylists = new DataTable("TracksInPlaylists");

		/// <summary>
		/// Target paths already copied in the current sync, so a track found in several playlists
		/// is copied once; SyncPlaylists clears it at start.
		/// </summary>
		private Hashtable htAddedTracks = new Hashtable();

		/// <summary>
		/// Checked after the XP-style folder, only when that one doesn't exist.
		/// </summary>
		private string swW7PathHelper = @"C:\Documents and Settings\" + System.Environment.UserName + @"\AppData\Roaming\Winamp\Plugins\ml\";

		private string swXPPathHelper = @"C:\Documents and Settings\" + System.Environment.UserName + @"\Application Data\Winamp\Plugins\ml\";

		/// <summary>
		/// Computed on each read from the user's My Music folder.
		/// </summary>
		private string siPathHelper { get { return System.Environment.GetFolderPath(sfMyMusic) + "\\iTunes\\"; } }

		public string Version { get { return "Version 0.2"; } }

		/// <summary>
		/// Tried in order: the whole text of the settings file, returned as read without trimming,
		/// then the XP-style folder, then the other one; empty when none exists.
		/// </summary>
		public string swPathHelper
		{
			get
			{
				if (System.IO.File.Exists(@"C:\mdUtils\Winamp2WMP\settings.cfg"))
				{
					return System.IO.File.ReadAllText(@"C:\mdUtils\Winamp2WMP\settings.cfg");
				}
				else if (System.IO.Directory.Exists(swXPPathHelper))
				{
					return swXPPathHelper;
				}
				else if (System.IO.Directory.Exists(swW7PathHelper))
				{
					return swW7PathHelper;
				}
				else return string.Empty;
			}
		}

		private string _GetMusicFolderLocation = string.Empty;

		private string _GetWinampXMLLocation = string.Empty;

		private string _GetiTunesXMLLocation = string.Empty;

		/// <summary>
		/// My Music folder with a trailing backslash, e.g. "C:\Users\x\Music" becomes
		/// "C:\Users\x\Music\".
		/// </summary>
		public string GetMusicFolderLocation
		{
			get
			{
				Environment.SpecialFolder myMusic = Environment.SpecialFolder.MyMusic;
				string sPath = Environment.GetFolderPath(myMusic);
				return sPath + "\\";
			}
		}

		/// <summary>
		/// A value ending in a backslash is taken as a folder and gets playlists.xml appended; any
		/// other value, such as a full file path from the settings file, is returned unchanged.
		/// Empty input returns empty.
		/// </summary>
		public string GetWinampXMLLocation
		{
			get
			{
				string sWinampPath = this.swPathHelper;
				if (sWinampPath.EndsWith("\\"))
				{
					return sWinampPath + "playlists.xml";
				}
				else
				{
					return sWinampPath;
				}
			}
		}

		public string GetiTunesXMLLocation
		{
			get
			{
				return siPathHelper + @"iTunes Music Library.xml";
			}
		}

		private Form1 _frmMdSync;
		public Form1 frmMdSync
		{
			get { return _frmMdSync; }
			set { _frmMdSync = value; }
		}

		private string _DriveSource;
		public string DriveSource
		{
			get { return _DriveSource; }
			set { _DriveSource = value; }
		}


		/// <summary>
		/// Reset to false when SyncPlaylists starts and checked before each track, so a stop only
		/// takes effect if it is set while a sync is running.
		/// </summary>
		private bool m_forceStop;

		public bool ForceStop
		{
			get { return m_forceStop; }
			set { m_forceStop = value; }
		}

		/// <summary>
		/// Any value other than Winamp is treated as iTunes; an empty Winamp location gives false
		/// because no file exists at an empty path.
		/// </summary>
		public bool HasLibrary(LibraryEnum _Library)
		{
			string sLibraryXMLPath = string.Empty;
			if (LibraryEnum.Winamp == _Library)
			{
				sLibraryXMLPath = GetWinampXMLLocation;
			}
			else
			{
				sLibraryXMLPath = GetiTunesXMLLocation;
			}
			return System.IO.File.Exists(sLibraryXMLPath);
		}

		/// <summary>
		/// Returns at once if any column exists, so it can be called once per playlist read. All
		/// columns hold strings, trackCount included. The lowercase "sync" column is also reached
		/// through playlistEnum.Sync, because column-name lookup is case-insensitive when only one
		/// name matches.
		/// </summary>
		private void dtPlaylistListInit(DataTable _dt)
		{
			try
			{
				if (_dt.Columns.Count > 0) { return; }
				_dt.Columns.Add(playlistEnum.playlistName.ToString());
				_dt.Columns.Add(playlistEnum.filePath.ToString());
				_dt.Columns.Add(playlistEnum.trackCount.ToString());
				_dt.Columns.Add("sync");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Same guard as dtPlaylistListInit; only playlistName is typed, as Hashtable, and the
		/// other columns hold strings.
		/// </summary>
		private void dtTracksInPlaylistsInit(DataTable _dt)
		{
			try
			{
				if (_dt.Columns.Count > 0) { return; }
				_dt.Columns.Add(trackEnum.playlistName.ToString(), typeof(Hashtable));
				_dt.Columns.Add(trackEnum.artistAndTrack.ToString());
				_dt.Columns.Add(trackEnum.artistName.ToString());
				_dt.Columns.Add(trackEnum.albumName.ToString());
				_dt.Columns.Add(trackEnum.trackName.ToString());
				_dt.Columns.Add(trackEnum.filePath.ToString());
				_dt.Columns.Add(trackEnum.trackID.ToString());
				_dt.Columns.Add("sync");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Appends one line per call, opening and closing the file each time, so an existing list
		/// keeps growing unless it is deleted first. With isWinMo6 set, only the text after the
		/// last backslash is written, e.g. "E:\Artist\Album\song.mp3" becomes "song.mp3".
		/// </summary>
		private void WriteToM3U(string sPlaylist, string sM3UPath, string sSDFilePath)
		{
			bool isWinMo6 = true;
			string sM3UFilePath = sM3UPath + sPlaylist + ".m3u";
			if (isWinMo6)
			{
				string[] pathParts = sSDFilePath.Split("\\".ToCharArray());
				string fileNameOnly = pathParts[pathParts.Length - 1];
				StreamWriter m3UFileWriter = new StreamWriter(sM3UFilePath, true);
				m3UFileWriter.Write(fileNameOnly + m3UFileWriter.NewLine);
				m3UFileWriter.Close();
			}
			else
			{
				Uri selectedFileUri = new Uri(sSDFilePath);
				StreamWriter m3UFileWriter = new StreamWriter(sM3UFilePath, true);
				string drives = sSDFilePath.ToUpper().Substring(0, 2);
				m3UFileWriter.Write(selectedFileUri.AbsoluteUri.Replace(drives, "SDCard") + m3UFileWriter.NewLine);
				m3UFileWriter.Close();
			}
		}

		/// <summary>
		/// Looks only at the direct subfolders of _Input, and each one is deleted with its whole
		/// tree when its size totals zero. _Input itself is kept, and a folder holding only empty
		/// files counts as empty.
		/// </summary>
		public void DeleteEmptySubFolders(string _Input)
		{
			if (System.IO.Directory.Exists(_Input))
			{
				long _Size;
				foreach (string _dirPath in System.IO.Directory.GetDirectories(_Input))
				{
					_Size = 0;
					GetFolderSize(_dirPath, ref _Size);
					if (_Size <= 0) { System.IO.Directory.Delete(_dirPath, true); }
				} // for each file
			} // if folder exists
		}

		/// <summary>
		/// Adds file lengths into _Size depth-first through every subfolder. BBTHUMBS.DAT is
		/// skipped in any letter case, so a folder holding only that file still totals zero.
		/// </summary>
		private void GetFolderSize(string _Input, ref long _Size)
		{
			if (System.IO.Directory.Exists(_Input))
			{
				foreach (string fileName in System.IO.Directory.GetFiles(_Input))
				{
					System.IO.FileInfo f = new System.IO.FileInfo(fileName);
					if (f.Name.ToUpper() != "BBTHUMBS.DAT") { _Size += f.Length; }
				} // for each file
				foreach (string folderName in System.IO.Directory.GetDirectories(_Input))
				{
					GetFolderSize(folderName, ref _Size);
				} // for each folder
			} // if folder exists
		}

		/// <summary>
		/// The two escapes are decoded before "%" is stripped, because removing "%" first would
		/// turn "%23" into "23". Three quote characters become spaces, and path and filter symbols
		/// are dropped. Example: "AC&amp;#38;DC: Live?" gives "AC&amp;DC Live".
		/// </summary>
		private string TrimChars(string _Input)
		{
			string _Result = _Input;
			_Result = _Result.Replace("&#38;", "&");
			_Result = _Result.Replace("%23", "#");
			_Result = _Result.Replace('’', ' ');
			_Result = _Result.Replace('"', ' ');
			_Result = _Result.Replace('´', ' ');
			_Result = _Result.Replace("'", "");
			_Result = _Result.Replace(">", "");
			_Result = _Result.Replace("<", "");
			_Result = _Result.Replace(@"\", "");
			_Result = _Result.Replace(@"/", "");
			_Result = _Result.Replace(@"*", "");
			_Result = _Result.Replace(@"?", "");
			_Result = _Result.Replace(@"|", "");
			_Result = _Result.Replace(@":", "");
			_Result = _Result.Replace(@"=", "");
			_Result = _Result.Replace(@"%", "");
			_Result = _Result.Replace(@";", "");
			_Result = _Result.Replace(@"$", "");
			_Result = _Result.Replace(@"@", "");
			_Result = _Result.Replace(@"%", "");
			return _Result;
		}

		/// <summary>
		/// Uses the last two folder names of the source path. "C:\Music\Artist\Album\song.mp3"
		/// splits into 5 parts and gives "Artist\Album\". "C:\Music\song.mp3" has only 3 parts and
		/// gives "Unknown Artist\Unknown Album\". A missing file gives empty, which SyncPlaylists
		/// counts as missing.
		/// </summary>
		private string GetNewSDCardPath(string _PCPath)
		{
			if (System.IO.File.Exists(_PCPath))
			{
				string[] path = _PCPath.Split("\\".ToCharArray());
				string fileNameOnly = path[path.Length - 1];
				string album = "Unknown Album";
				if (path.Length > 3) { album = path[path.Length - 2]; }
				string artist = "Unknown Artist";
				if (path.Length > 3) { artist = path[path.Length - 3]; }
				return artist + "\\" + album + "\\";
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// File name of an existing file, e.g. "song.mp3"; empty when the file doesn't exist.
		/// </summary>
		private string GetTrackFile(string _PCPath)
		{
			if (System.IO.File.Exists(_PCPath))
			{
				System.IO.FileInfo pathInfo = new System.IO.FileInfo(_PCPath);
				return pathInfo.Name;
			}
			else
			{
				return string.Empty;
			}
		}


		/// <summary>
		/// Copies the tracks of every playlist whose sync value is "true" to DriveSource as
		/// artist\album\file, with one .m3u per playlist. Anticipated only logs what an update
		/// would copy.
		/// </summary>
		public void SyncPlaylists(RunModeEnum _RunMode)
		{
			// Indexed by CopyStateEnum values 0 to 2, so its size follows that enum's member
			// count.
			int[] iStateCount = new int[3];
			int iMissing = 0;
			try
			{
				mainForm.WriteLog(thisName + ".SyncPlaylists Start: " + _RunMode.ToString() + " to " + DriveSource);
				ForceStop = false;
				htAddedTracks.Clear();
				foreach (DataRow drPlaylist in dtPlaylistList.Rows)
				{
					// Only the exact string "true" selects a playlist.
					if (drPlaylist[playlistEnum.Sync.ToString()].ToString() != "true") { continue; }
					string sPlaylistTitle = drPlaylist[playlistEnum.playlistName.ToString()].ToString();
					mainForm.WriteLog("Playlist: " + sPlaylistTitle);
					// WriteToM3U appends, so an update starts the playlist file anew.
					string sM3UFilePath = DriveSource + TrimChars(sPlaylistTitle) + ".m3u";
					if (_RunMode == RunModeEnum.Update && System.IO.File.Exists(sM3UFilePath)) { System.IO.File.Delete(sM3UFilePath); }
					foreach (DataRow drTrack in dtTracksInPlaylists.Rows)
					{
						// Every track row is scanned for each playlist, and membership is a key
						// lookup by playlist title in the row's Hashtable.
						if (!((Hashtable)drTrack[trackEnum.playlistName.ToString()]).ContainsKey(sPlaylistTitle)) { continue; }
						// Returning from here still runs the finally block, so the counts so far
						// are logged.
						if (ForceStop)
						{
							mainForm.WriteLog("Sync stopped");
							return;
						}
						string sFilePath = drTrack[trackEnum.filePath.ToString()].ToString();
						string sSDCardPath = GetNewSDCardPath(sFilePath);
						if (sSDCardPath == string.Empty)
						{
							iMissing = iMissing + 1;
							mainForm.WriteLog("Missing: " + sFilePath);
							continue;
						}
						string sTarget = DriveSource + sSDCardPath + GetTrackFile(sFilePath);
						System.IO.FileInfo fiSource = new System.IO.FileInfo(sFilePath);
						System.IO.FileInfo fiTarget = new System.IO.FileInfo(sTarget);
						// A missing target gives NewCopy. A target that differs in length, or is
						// older than the source, gives ModifiedFile. Anything else needs no copy.
						// Counts are kept in both run modes.
						CopyStateEnum eState = CopyStateEnum.CopyNotRequired;
						if (!fiTarget.Exists) { eState = CopyStateEnum.NewCopy; }
						else if (fiTarget.Length != fiSource.Length || fiSource.LastWriteTime > fiTarget.LastWriteTime) { eState = CopyStateEnum.ModifiedFile; }
						iStateCount[(int)eState] = iStateCount[(int)eState] + 1;
						mainForm.WriteLog(eState.ToString() + ": " + sTarget);
						// Anticipated stops here, so it copies nothing and writes no playlist
						// line.
						if (_RunMode != RunModeEnum.Update) { continue; }
						// A target copied earlier in this run, or one that is already current, is
						// not copied, but it still gets a line in this playlist below.
						if (!htAddedTracks.ContainsKey(sTarget) && eState != CopyStateEnum.CopyNotRequired)
						{
							// Any folder result other than existing or created ends the whole
							// sync.
							clsCustomUtils.CD_result eResult = CU.ConfirmDirectory(DriveSource + sSDCardPath);
							if (eResult != clsCustomUtils.CD_result.AlreadyExists && eResult != clsCustomUtils.CD_result.Created)
							{
								mainForm.WriteLog("ERROR! " + eResult.ToString() + ": " + DriveSource + sSDCardPath);
								return;
							}
							System.IO.File.Copy(sFilePath, sTarget, true);
							htAddedTracks.Add(sTarget, sFilePath);
						}
						// Same trimmed title and DriveSource as the path deleted above, so one
						// update rebuilds each list from scratch.
						WriteToM3U(TrimChars(sPlaylistTitle), DriveSource, sTarget);
					}
				}
				// Reached only when the loops finish without a stop or an error.
				if (_RunMode == RunModeEnum.Update) { DeleteEmptySubFolders(DriveSource); }
			}
			catch (Exception err) { mainForm.WriteLog("ERROR! " + err.Message); }
			finally
			{
				// Runs after a normal end, a stop or an error, and reports the three copy states
				// plus files not found.
				mainForm.WriteLog(thisName + ".SyncPlaylists End: " + CopyStateEnum.NewCopy.ToString() + " " + iStateCount[(int)CopyStateEnum.NewCopy]
					+ ", " + CopyStateEnum.ModifiedFile.ToString() + " " + iStateCount[(int)CopyStateEnum.ModifiedFile]
					+ ", " + CopyStateEnum.CopyNotRequired.ToString() + " " + iStateCount[(int)CopyStateEnum.CopyNotRequired]
					+ ", Missing " + iMissing);
			}
		}


		#region Winamp Routines

		public void ReadWinampXML()
		{
			try
			{
				mainForm.WriteLog(thisName + ".ReadWinampXML Start");
				string xmlFilePath = this.GetWinampXMLLocation;
				// Only playlist rows are cleared here; track rows from an earlier read stay, and
				// GetTracksInWinampPlaylists matches them by path.
				dtPlaylistList.Clear();
				if (System.IO.File.Exists(xmlFilePath))
				{
					// Proceed
					mainForm.WriteLog("Located XML file: " + xmlFilePath);
					XmlTextReader reader = new XmlTextReader(xmlFilePath);
					// With no resolver, external resources such as a DTD are not fetched.
					reader.XmlResolver = null;
					while (reader.Read())
					{
						// The console output echoes every node and has no effect on the tables.
						Console.WriteLine(reader.Value);
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								Console.WriteLine("<" + reader.Name);
								if (reader.Name == "playlist")
								{
									GetPlaylistFromXML(reader);
								}
								Console.WriteLine(">");
								break;
							case XmlNodeType.EndElement: //Display the end of the element.
								Console.Write("</" + reader.Name);
								Console.WriteLine(">");
								break;
							case XmlNodeType.Text:
								//Display the text in each element.
								Console.WriteLine(reader.Value);
								break;
						}
					}
					reader.Close();
					// The .m3u files are read only after the whole XML is done, because this walks
					// the finished playlist table.
					GetTracksInWinampPlaylists();
				}
				else
				{
					mainForm.WriteLog("ERROR! Can't locate: " + xmlFilePath + " *******************");
				}
			}
			catch (Exception err) { mainForm.WriteLog("ERROR! " + err.Message); }
		}

		private void GetPlaylistFromXML(XmlTextReader _element)
		{
			try
			{
				mainForm.WriteLog(thisName + ".GetPlaylistFromXML Start");
				string sFilePath = string.Empty;
				string sPlaylistTitle = string.Empty;
				string sSongs = string.Empty;
				// Walks the attributes of the current playlist element. An attribute that is
				// absent leaves its value empty, and the reader's next Read continues after the
				// element.
				while (_element.MoveToNextAttribute())
				{
					if (_element.Name == "filename") { sFilePath = _element.Value; }
					if (_element.Name == "title") { sPlaylistTitle = _element.Value; }
					if (_element.Name == "songs") { sSongs = _element.Value; }
				}
				dtPlaylistListInit(dtPlaylistList);
				System.Data.DataRow dr = dtPlaylistList.NewRow();
				dr.BeginEdit();
				dr[playlistEnum.playlistName.ToString()] = sPlaylistTitle;
				// The filename attribute is relative to the folder of playlists.xml, so it is
				// prefixed with that folder.
				string sFolder = this.GetWinampXMLLocation;
				// Keeps everything up to the last backslash, e.g. "C:\x\ml\playlists.xml" becomes
				// "C:\x\ml\"; adding a filename of "list.m3u" gives "C:\x\ml\list.m3u".
				sFolder = sFolder.Substring(0, sFolder.LastIndexOf("\\") + 1);
				dr[playlistEnum.filePath.ToString()] = sFolder + sFilePath;
				dr[playlistEnum.trackCount.ToString()] = sSongs;
				// Every Winamp playlist starts selected for sync.
				dr[playlistEnum.Sync.ToString()] = "true";
				dr.EndEdit();
				dtPlaylistList.Rows.Add(dr);
				dtPlaylistList.AcceptChanges();
				mainForm.WriteLog("\t\t" + sPlaylistTitle + " track count: " + sSongs);
				mainForm.WriteLog("\t\t" + sPlaylistTitle + " location   : " + sFolder + sFilePath);
				mainForm.WriteLog("Found playlist: " + sPlaylistTitle);
			}
			catch (Exception) { }
		}

		private void GetTracksInWinampPlaylists()
		{
			try
			{
				string sFilePath = string.Empty;
				string sPlaylistTitle = string.Empty;

				int iPLcnt = 0;
				int iTrCnt = 0;
				dtTracksInPlaylistsInit(dtTracksInPlaylists);

				foreach (DataRow dr in this.dtPlaylistList.Rows)
				{
					iPLcnt = iPLcnt + 1;
					sPlaylistTitle = dr[playlistEnum.playlistName.ToString()].ToString();
					sFilePath = dr[playlistEnum.filePath.ToString()].ToString();
					string sEXTINF = string.Empty;
					string sTrackData = string.Empty;
					string sArtist = string.Empty;
					string sTrackName = string.Empty;
					string sFileName = string.Empty;
					string sAlbum = string.Empty;
					int iDash = -1;
					// A playlist file that can't be opened throws to the outer catch, which ends
					// the pass over the remaining playlists.
					using (StreamReader sr = new StreamReader(sFilePath))
					{
						while ((sTrackData = sr.ReadLine()) != null)
						{
							sTrackData = sTrackData.Trim();

							// Only #EXTINF lines start an entry; the line after each one is taken
							// as that entry's path.
							if (sTrackData.StartsWith("#EXTINF"))
							{
								// Splits at the first comma only, so "#EXTINF:215,A-ha - Take On
								// Me" gives "A-ha - Take On Me" in the second part.
								String[] sExtInfarray = sTrackData.Split(",".ToCharArray(), 2);
								sArtist = sExtInfarray[1];
								// The last dash splits artist from title: "A-ha - Take On Me"
								// gives artist "A-ha" and track "Take On Me". With no dash, or a
								// dash at position 0, the whole text becomes the track name.
								iDash = sArtist.LastIndexOf("-");
								if (iDash > 0)
								{
									sTrackName = sArtist.Substring(iDash + 1).Trim();
									sArtist = sArtist.Substring(0, iDash).Trim();
								}
								else
								{
									sTrackName = sArtist;
								}
								iTrCnt = iTrCnt + 1;
								// An .m3u entry carries no album, so every Winamp track gets
								// UNKNOWN.
								sAlbum = "UNKNOWN";

								sTrackData = sr.ReadLine();
								// The path line is prefixed with "C:\", e.g. "Music\song.mp3"
								// becomes "C:\Music\song.mp3".
								sTrackData = "C:\\" + sTrackData;
								// A file path can contain quotes, which break a DataTable.Select
								// string literal. They are escaped first; for example C:\Rock's
								// [Live] becomes C:\Rock''s [Live].
								string sFilter = "filePath = '" + AdjustFilter(sTrackData) + "'";
								int iArraySize = 0;
								
								System.Data.DataRow[] drsTracks = dtTracksInPlaylists.Select(sFilter);
								iArraySize = drsTracks.Length;
								// A path already in the table means the track is in several
								// playlists, so this playlist's title is added to the row's
								// Hashtable instead of adding a second row.
								if (iArraySize > 0)
								{
									System.Collections.Hashtable playlistsHT = (System.Collections.Hashtable)drsTracks[0][trackEnum.playlistName.ToString()];
									if (!playlistsHT.ContainsKey(sPlaylistTitle))
									{
										try
										{
											playlistsHT.Add(sPlaylistTitle, sPlaylistTitle);
											drsTracks[0].BeginEdit();
											drsTracks[0][trackEnum.playlistName.ToString()] = playlistsHT;
											drsTracks[0].BeginEdit();
											drsTracks[0].AcceptChanges();
										}
										catch (Exception) { }
									}
								}
								else
								{
									DataRow drTracksInPlaylist = dtTracksInPlaylists.NewRow();
									Hashtable playlistsHT = new Hashtable();
									playlistsHT.Add(sPlaylistTitle, sPlaylistTitle);
									drTracksInPlaylist.BeginEdit();
									drTracksInPlaylist[trackEnum.albumName.ToString()] = sAlbum;
									drTracksInPlaylist[trackEnum.artistAndTrack.ToString()] = TrimChars(sExtInfarray[1]);
									drTracksInPlaylist[trackEnum.artistName.ToString()] = sArtist;
									drTracksInPlaylist[trackEnum.trackName.ToString()] = sTrackName;
									drTracksInPlaylist[trackEnum.filePath.ToString()] = sTrackData;
									drTracksInPlaylist[trackEnum.playlistName.ToString()] = playlistsHT;
									// Track rows' Sync value is not read by SyncPlaylists, which
									// selects by playlist.
									drTracksInPlaylist[trackEnum.Sync.ToString()] = "false";
									// Winamp tracks have no ID; trackID matters only to the iTunes
									// playlist lookup.
									drTracksInPlaylist[trackEnum.trackID.ToString()] = string.Empty;
									drTracksInPlaylist.EndEdit();
									try
									{
										dtTracksInPlaylists.Rows.Add(drTracksInPlaylist);
										dtTracksInPlaylists.AcceptChanges();
									}
									catch (Exception) { }
								}
							}
						}
					}
				}
			}
			catch (Exception err)
			{ MessageBox.Show(err.Source + " says " + err.Message); }
		}

		/// <summary>
		/// Escapes a value for a DataTable filter string literal compared with "=". Only a quote
		/// needs it there, and it is doubled, so "a'b" becomes "a''b".
		/// </summary>
		private string AdjustFilter(string _DataToFilter)
		{
			return _DataToFilter.Replace("'", "''");
		}

		#endregion

		#region iTunes Routines

		public void ReadiTunesXML()
		{
			try
			{
				// Neither table is cleared here, so each call adds rows to what is already loaded.
				dtTracksInPlaylistsInit(dtTracksInPlaylists);
				int iTrCnt = 0;
				string xmlFilePath = this.GetiTunesXMLLocation;
				if (!System.IO.File.Exists(xmlFilePath)) { return; }
				XmlTextReader reader = new XmlTextReader(xmlFilePath);
				reader.XmlResolver = null;
				bool lastTrackFound = false;
				// Tracks are read until the "Playlists" key. Its name also appears inside playlist
				// items, which come after that key. After the flag is set, one more Read runs
				// before the condition fails, so the reader is left just past the key's text.
				while (reader.Read() && !lastTrackFound)
				{
					Console.WriteLine(reader.Value);
					switch (reader.NodeType)
					{
						case XmlNodeType.Element: // The node is an element.
							Console.WriteLine("<" + reader.Name);
							Console.WriteLine(">");
							break;
						case XmlNodeType.EndElement: //Display the end of the element.
							Console.Write("</" + reader.Name);
							Console.WriteLine(">");
							break;
						case XmlNodeType.Text: //Display the text in each element.
							Console.WriteLine(reader.Value);
							Console.WriteLine("<" + reader.Name);
							if (reader.Value == "Track ID")
							{
								GetTracksFromiXML(reader);
								iTrCnt = iTrCnt + 1;
							}
							if (reader.Value == "Playlists")
							{
								lastTrackFound = true;
							}
							Console.WriteLine(">");
							break;
					}
				}
				// Playlists are read from the same position and after all tracks exist, because
				// they look tracks up by ID.
				GetPlaylistsFromiXML(reader);
				reader.Close();
			}
			catch (Exception err) { mainForm.WriteLog("ERROR! " + err.Message); }
		}

		/// <summary>
		/// Expects the reader on the text "Track ID". The three Reads pass the key's closing tag
		/// and the next start tag to reach its text, so for a key followed by an integer element of
		/// 1234 the ID is "1234".
		/// </summary>
		private void GetTracksFromiXML(XmlReader reader)
		{
			System.Data.DataRow dr = dtTracksInPlaylists.NewRow();
			// Get to the value
			reader.Read();
			reader.Read();
			reader.Read();
			// Track ID has been identified
			// Get next value...
			string sTrackID = reader.Value;
			string sArtist = string.Empty; 
			string sAlbum = string.Empty; 
			string sTrackName = string.Empty; 
			string sFilePath = string.Empty;
			string sSync = "false";
			dr[trackEnum.trackID.ToString()] = sTrackID;
			dr[trackEnum.Sync.ToString()] = sSync;
			// Every iTunes track starts with an empty Hashtable that the playlist pass adds titles
			// to.
			dr[trackEnum.playlistName.ToString()] = new System.Collections.Hashtable();
			// Skip everything in between and read until
			// the location is found
			bool locationFound = false;
			// The loop ends at Location, or at the end of the track's dictionary when it has none.
			// Name, Artist and Album count only if they come before Location in the dictionary;
			// anything after it is skipped.
			while (reader.Read() && !locationFound && !(reader.NodeType == XmlNodeType.EndElement && reader.Name == "dict"))
			{
				if (reader.Value == "Name")
				{
					reader.Read();
					reader.Read();
					reader.Read();
					sTrackName = reader.Value;
					dr[trackEnum.trackName.ToString()] = sTrackName;
				}
				if (reader.Value == "Artist")
				{
					reader.Read();
					reader.Read();
					reader.Read();
					sArtist = reader.Value;
					dr[trackEnum.artistName.ToString()] = sArtist;
				}

				if (reader.Value == "Album")
				{
					reader.Read();
					reader.Read();
					reader.Read();
					sAlbum = reader.Value;
					dr[trackEnum.albumName.ToString()] = sAlbum;
				}

				if (reader.Value == "Location")
				{
					reader.Read();
					reader.Read();
					reader.Read();
					sFilePath = reader.Value;
					Uri path = new Uri(sFilePath);
					sFilePath = path.ToString().Replace("/", "\\");
					sFilePath = sFilePath.Substring(17);
					dr[trackEnum.filePath.ToString()] = sFilePath;
					dr[trackEnum.artistAndTrack.ToString()] = sArtist + " - " + sTrackName;
					locationFound = true;
				}
			}
			// A track without a Location keeps a DBNull filePath, which SyncPlaylists reads as an
			// empty path and counts as missing.
			dtTracksInPlaylists.Rows.Add(dr);
		}

		/// <summary>
		/// Playlist titles and track IDs are read through reader while the subtree readers are
		/// moving, so they share one position in the document.
		/// </summary>
		private void GetPlaylistsFromiXML(XmlReader reader)
		{
			string sPlaylistName = string.Empty;
			string sTrackID = string.Empty;
			bool arrayEndFound = false;
			bool plArrayBegins = false;
			bool trackArrayEndFound = false;
			int iTrackCount = 0;
			while (reader.Read() && !arrayEndFound)
			{
				// The first array start after the Playlists key holds one dict per playlist.
				if (reader.Name == "array" && reader.IsStartElement()) // Playlists begins
				{
					XmlReader plReader = reader.ReadSubtree();
					plArrayBegins = false;
					while (plReader.Read() && !plArrayBegins)
					{
						if (plReader.Value == "Name")
						{
							reader.Read();
							reader.Read();
							reader.Read();
							sPlaylistName = reader.Value;
							// Moves on to the next array or dict element; only an array start is
							// treated as this playlist's item list.
							do
							{
								plReader.Read();
							}
							while (plReader.Name != "array" && plReader.Name != "dict");
							if (plReader.Name == "array" && plReader.IsStartElement())
							{
								XmlReader trReader = plReader.ReadSubtree();
								trackArrayEndFound = false;
								iTrackCount = 0;
								while (trReader.Read() && !trackArrayEndFound)
								{
									if (reader.Value == "Track ID")
									{
										iTrackCount = iTrackCount + 1;
										reader.Read();
										reader.Read();
										reader.Read();
										sTrackID = reader.Value;
										// trackID is a string column, so the ID is compared as a
										// quoted literal, e.g. trackID = '1234'.
										string sFilter = "trackID = '" + AdjustFilter(sTrackID) + "'";
										System.Data.DataRow[] foundRows = dtTracksInPlaylists.Select(sFilter);
										System.Collections.Hashtable playlistsHT = null;
										foreach (System.Data.DataRow dr in foundRows)
										{
											if (dr[trackEnum.playlistName.ToString()] == null)
											{
												playlistsHT = new Hashtable();
											}
											else
											{
												playlistsHT = (System.Collections.Hashtable)dr[trackEnum.playlistName.ToString()];
											}

											// The title is added once per row, however often the
											// ID appears in the list.
											if (!playlistsHT.ContainsKey(sPlaylistName))
											{
												playlistsHT.Add(sPlaylistName, sPlaylistName);
												dr.BeginEdit();
												dr[trackEnum.playlistName.ToString()] = playlistsHT;
												dr.EndEdit();
											}
										}
									}
									// At the end of the item list, the playlist row is added with
									// no file path, the counted tracks and Sync "true". A playlist
									// with no item array adds no row.
									if (trReader.Name == "array" && !plReader.IsStartElement())
									{
										dtPlaylistListInit(dtPlaylistList);
										System.Data.DataRow dr = dtPlaylistList.NewRow();
										dr[playlistEnum.playlistName.ToString()] = sPlaylistName;
										dr[playlistEnum.filePath.ToString()] = string.Empty;
										dr[playlistEnum.trackCount.ToString()] = iTrackCount;
										dr[playlistEnum.Sync.ToString()] = "true";
										dtPlaylistList.Rows.Add(dr);
										trackArrayEndFound = true;
									}
								}
							}
						}
					}
				}
			}
		}

		#endregion
		/// <summary>
		/// Anticipated only classifies and logs each track. Update also copies files, rewrites the
		/// .m3u lists and removes empty folders.
		/// </summary>
		public enum RunModeEnum
		{
			Anticipated = 0,
			Update = 1,
		}

		/// <summary>
		/// Values are used as indexes into SyncPlaylists' counter array.
		/// </summary>
		private enum CopyStateEnum
		{
			CopyNotRequired = 0,
			NewCopy = 1,
			ModifiedFile = 2,
		}

		public enum LibraryEnum
		{
			Winamp = 0,
			iTunes = 1,
		}

		/// <summary>
		/// Member names are used as column names; Sync reaches the "sync" column through
		/// case-insensitive lookup.
		/// </summary>
		public enum playlistEnum
		{
			playlistName = 0,
			filePath = 1,
			trackCount = 2,
			Sync = 3,
		}

		/// <summary>
		/// Member names are column names of dtTracksInPlaylists; playlistName holds a Hashtable of
		/// titles, not a single name.
		/// </summary>
		public enum trackEnum
		{
			playlistName = 0,
			artistAndTrack = 1,
			artistName = 2,
			albumName = 3,
			trackName = 4,
			filePath = 5,
			trackID = 6,
			Sync = 7,
		}

	}
}
