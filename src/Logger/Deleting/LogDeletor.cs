/*
 * Prunes log files in one directory within count, size and age limits. Only .txt files whose names
 * parse through WrittenLogHelper are considered, and other files are left alone. Files are ordered
 * newest first by the timestamp in their name, not by the file system's dates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Core.Logger.Consumers;


namespace SeltaVel.Core.Logger.Deleting
{
    public class LogDeletor
    {
        private readonly DirectoryInfo _info;


        public LogDeletor(DirectoryInfo info)
        {
            _info = info;
        }



        /// <summary>
        /// Walking from newest to oldest, a file is deleted once its index reaches maxLogsKept, or
        /// once the running size exceeds the megabyte limit, or once it is more than maxDaysKept
        /// whole days old. Deleted files still add to the running size, so after the cap is passed
        /// every older file goes too. The result is the number of files deleted.
        /// </summary>
        public int DeleteLogs(int maxDaysKept, int maxLogsKept, int maximumMemoryMegabytes)
        {
            var files = GetSortedFiles();

            DateTime now = DateTime.Now;
            float megaBytesUsed = 0f;
            int numToDelete = 0;
            for (int i = 0; i < files.Count; i++)
            {
                megaBytesUsed += (files[i].SizeKb / 1024f);


                if (i >= maxLogsKept)
                {
                    files[i].Delete();
                    numToDelete++;
                }
                else if (megaBytesUsed > maximumMemoryMegabytes)
                {
                    files[i].Delete();
                    numToDelete++;
                }
                else if ((now - files[i].Date).Days > maxDaysKept)
                {
                    files[i].Delete();
                    numToDelete++;
                }


            }

            return numToDelete;
        }

        /// <summary>
        /// Returns an empty list when the directory does not exist.
        /// </summary>
        List<LogFileInfo> GetSortedFiles()
        {
            _info.Refresh();

            if (_info.Exists)
            {
                FileInfo[] unsorted = _info.GetFiles("*.txt");

                List<LogFileInfo> log = new List<LogFileInfo>();

                foreach (FileInfo info in unsorted)
                {
                    if (WrittenLogHelper.GetInfoFromFilename(info.Name, out DateTime time, out Version version))
                    {
                        log.Add(new LogFileInfo { Path = info.FullName, Date = time, SizeKb = info.Length / 1000f });
                    }
                }

                log.Sort((x, y) => -x.Date.CompareTo(y.Date));
                return log;
            }
            else
            {
                return new List<LogFileInfo>();
            }
        }

        public class LogFileInfo
        {
            public string Path { get; set; }

            public DateTime Date { get; set; }

            public float SizeKb { get; set; }

            public void Delete()
            {
                File.Delete(Path);
            }
        }
    }
}
