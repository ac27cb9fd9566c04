/*
 * Creates directory paths one level at a time and splits strings into a fixed four-slot array,
 * with a clock-based wait helper alongside. ConfirmDirectory reports its outcome through
 * CD_result: it checks the drive first, then creates each missing folder in order. Both
 * SplitOnString overloads pass to InternalSplitOnString, and the two-argument form drops blank
 * parts and does no upper-casing.
 */
namespace TormeTo.Winamp2WMP.Customutils
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    internal class clsCustomUtils
    {
        #region "File System Management"

        /// <summary>
        /// Outcome of ConfirmDirectory; AlreadyExists and Created both mean the full path exists on
        /// return.
        /// </summary>
        public enum CD_result
        {
            AlreadyExists,
            Created,
            DriveDoesNotExist,
            DriveNotReady,
            OtherFailure
        }

        public CD_result ConfirmDirectory(string _Path)
        {
            //Check and create _Path.
            if ((Directory.Exists(_Path)))
            {
                return CD_result.AlreadyExists;
            }

            //Split path to directories and have Directory.CreateDirectory each.
            string _Splitter = "\\";
            char[] _Splitter2 = _Splitter.ToCharArray();
            // For "C:\a\b" this gives "C:", "a" and "b"; the first part is treated as the drive.
            string[] _Directories = _Path.Split(_Splitter2);
            string _UpdatedDir = "";

            for (int i = 0; i <= _Directories.Length - 1; i++)
            {
                if (i == 0)
                {
                    DriveInfo _D = new DriveInfo(_Directories[0]);
                    // The drive root is checked for existence before readiness, so a missing drive
                    // reports DriveDoesNotExist, never DriveNotReady.
                    if (!(Directory.Exists(_Directories[0] + "\\")))
                    {
                        return CD_result.DriveDoesNotExist;
                    }
                    else if (!(_D.IsReady))
                    {
                        return CD_result.DriveNotReady;
                    }
                    else
                    {
                        _UpdatedDir = _Directories[0] + "\\";
                    }
                }
                else
                {
                    // Each pass extends the prefix, so "C:\a\" is created before "C:\a\b\";
                    // folders that already exist are left alone.
                    _UpdatedDir = _UpdatedDir + _Directories[i] + "\\";
                    if (!(Directory.Exists(_UpdatedDir)))
                    {
                        DirectoryInfo _D;
                        _D = Directory.CreateDirectory(_UpdatedDir);
                        if (!(_D.Exists))
                        {
                            return CD_result.OtherFailure;
                        }
                    }
                }
            }

            // Success is judged by the whole path existing after the loop, not by the individual
            // creations.
            if (Directory.Exists(_Path))
            {
                return CD_result.Created;
            }
            else
            {
                return CD_result.OtherFailure;
            }
        }

        private string GetExt(string _Input)
        {
            string _Splitter = ".";
            char[] _Splitter2 = _Splitter.ToCharArray();
            string[] _Parts = _Input.Split(_Splitter2);
            // Text after the last dot; input with no dot comes back whole.
            return _Parts[_Parts.Length - 1];
        }


        #endregion

        public string[] SplitOnString(string _Input, string _Splitter)
        {
            string[] _RetVal = InternalSplitOnString(_Input, _Splitter, true, false);
            return _RetVal;
        }

        public string[] SplitOnString(string _Input, string _Splitter, bool _RemoveEmptyEntries, bool _CaseSensitive)
        {
            string[] _RetVal = InternalSplitOnString(_Input, _Splitter, _RemoveEmptyEntries, _CaseSensitive);
            return _RetVal;
        }

        private string[] InternalSplitOnString(string _Input, string _Splitter, bool _RemoveEmptyEntries, bool _CaseSensitive)
        {
            string _In, _Splt;
            // The result always has four slots: at most three split parts, then the remainder,
            // with unused slots left null.
            string[] _RetArray = new string[4];

            // When _CaseSensitive is true, both strings are upper-cased before matching, so the
            // parts come back in upper case.
            if (_CaseSensitive)
            {
                _In = _Input.ToUpper();
                _Splt = _Splitter.ToUpper();
            }
            else
            {
                _In = _Input;
                _Splt = _Splitter;
            }

            string _r = _In;
            string _TempVal = "";
            int _i = 0;
            int _iRetArrayPointer = 0;
            do
            {
                // Stops once three parts are stored; for "a;b;c;d;e" and ";", the last slot gets
                // "d;e".
                if (_iRetArrayPointer >= _RetArray.Length - 1)
                {
                    break;
                }

                _i = _r.IndexOf(_Splt, 0);
                if (_i > -1)
                {
                    _TempVal = _r.Substring(0, _i);
                    // A part that is blank after trimming takes a slot only when empty entries are
                    // kept.
                    if (_TempVal.Trim() == "")
                    {
                        if (!(_RemoveEmptyEntries))
                        {
                            _RetArray[_iRetArrayPointer] = _TempVal;
                            _iRetArrayPointer++;
                        }
                    }
                    else
                    {
                        _RetArray[_iRetArrayPointer] = _TempVal;
                        _iRetArrayPointer++;
                    }
                    // Drops the part and its separator: "a,b,,c" with blanks removed gives "a",
                    // "b", then "c" as remainder, and the last slot null.
                    _r = _r.Substring(_i + _Splt.Length);
                }
            }
            while (_i != -1);
            _RetArray[_iRetArrayPointer] = _r;

            return _RetArray;
        }

        public void Wait(double _milliseconds)
        {
            DateTime dt = DateTime.Now.AddMilliseconds(_milliseconds);
            // Spins on the clock rather than sleeping, keeping the calling thread busy until the
            // time passes; zero or negative returns at once.
            do { } while (DateTime.Now < dt);
        }
    }
}
