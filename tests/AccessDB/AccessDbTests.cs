/*
 * Runs AccessDB.exe under mono against a fresh temporary folder and checks the two text files it
 * writes there. Each test first builds MS_MASTER.mdb through the SQLite3 ODBC driver, using Create
 * and Insert to make SQL for tables whose columns are named c0, c1 and so on. Camera supplies the
 * column/value pairs for one camera row. The connection is closed before RunProgram starts the
 * program. CameraList.txt and DiskList.txt are then compared line by line, and the folder is
 * deleted in finally.
 */
using System;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SSM.Tests.AccessDB
{
    // Runs AccessDB.exe under mono the way it is started: `mono AccessDB.exe <folder>/`.
    public class AccessDbTests
    {
        /// <summary>
        /// The 32-digit "N" Guid gives each test its own folder. The trailing "/" lets callers
        /// append file names directly, and the program gets the folder in the form it is started
        /// with.
        /// </summary>
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "accessdb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + "/";
        }

        /// <summary>
        /// Both output streams are redirected and read to their end before the wait. The exit code
        /// is therefore taken only after the program has closed its output, and a run longer than
        /// 60 s fails the assertion.
        /// </summary>
        static int RunProgram(string folder)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccessDB.exe");
            // The exe path is quoted so that a base directory with spaces stays one argument. The
            // folder is passed as it stands.
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + folder)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(60000), "AccessDB.exe did not end");
                return p.ExitCode;
            }
        }

        static void Exec(OdbcConnection conn, string sql)
        {
            using (OdbcCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        // Table of <count> INTEGER columns c0..; the listed ones are TEXT.
        static string Create(string table, int count, params int[] text)
        {
            // Create("Device", 10, 1, 8) gives "create table Device (c0 INTEGER, c1 TEXT, c2
            // INTEGER, ..., c8 TEXT, c9 INTEGER)". Only the listed indexes become TEXT.
            return "create table " + table + " (" + string.Join(", ", Enumerable.Range(0, count)
                .Select(i => "c" + i + (text.Contains(i) ? " TEXT" : " INTEGER"))) + ")";
        }

        // One row; unlisted columns get 900+index so a wrong column index shows in the output.
        static string Insert(string table, int count, params object[] colValue)
        {
            // colValue is read as (index, value) pairs. For Insert("StorageDisk", 3, 0, 1, 1,
            // "D:", 2, 1), the defaults 900, 901, 902 become 1, 'D:', 1.
            var values = Enumerable.Range(0, count).Select(i => (900 + i).ToString()).ToArray();
            for (int k = 0; k < colValue.Length; k += 2)
            {
                object v = colValue[k + 1];
                // The index must be a boxed int for the cast. String values are wrapped in single
                // quotes, and all other values are written with ToString.
                values[(int)colValue[k]] = v is string ? "'" + v + "'" : v.ToString();
            }
            return "insert into " + table + " values (" + string.Join(", ", values) + ")";
        }

        /// <summary>
        /// Sets column 0 to the key, column 1 to the oid, column 10 to the schedule, column 39 to
        /// the drive bits, column 41 to the id, column 48 to retention, column 49 to audio and
        /// column 55 to the value named arb. Columns 12–18, 50 and 51 get firstDuration up to
        /// firstDuration+8. With firstDuration 1 these show in the output as "1,...,9", and with 11
        /// as "11,...,19".
        /// </summary>
        static object[] Camera(int key, string oid, int schedule, int drives, int firstDuration,
                               int retention, int audio, int arb, string id)
        {
            int d = firstDuration;
            return new object[] {
                0, key, 1, oid, 10, schedule,
                12, d, 13, d + 1, 14, d + 2, 15, d + 3, 16, d + 4, 17, d + 5, 18, d + 6,
                39, drives, 41, id, 48, retention, 49, audio, 50, d + 7, 51, d + 8, 55, arb };
        }

        [Fact]
        public void WritesCameraAndDiskListsFromTheDatabase()
        {
            string folder = NewFolder();
            try
            {
                using (var conn = new OdbcConnection("Driver=SQLite3;Database=" + folder + "MS_MASTER.mdb"))
                {
                    conn.Open();
                    // Gives 56 columns, with c1 (oid) and c41 (camera id) as TEXT.
                    Exec(conn, Create("Camera", 56, 1, 41));
                    // Camera key 5 goes with Device key 4 (uid = key - 1); the second camera is another
                    // channel of the same device, found by the device's MAC inside its oid.
                    Exec(conn, Insert("Camera", 56, Camera(5, "OID-001122334455-1", 1, (1 << 2) | (1 << 3) | (1 << 25), 1, 30, 1, 0, "CAM-A")));
                    Exec(conn, Insert("Camera", 56, Camera(6, "OID-001122334455-2", 2, 0, 11, 7, 0, 1, "CAM-B")));
                    // ScheduleRecord rows (1, 11) and (2, 12) are why the expected lines carry 11
                    // for CAM-A, whose schedule is 1, and 12 for CAM-B.
                    Exec(conn, Create("ScheduleRecord", 2));
                    Exec(conn, Insert("ScheduleRecord", 2, 0, 1, 1, 11));
                    Exec(conn, Insert("ScheduleRecord", 2, 0, 2, 1, 12));
                    Exec(conn, Create("Device", 10, 1, 8));
                    Exec(conn, Insert("Device", 10, 0, 4, 1, "0x001122334455", 8, "127.0.0.5", 9, 4520));
                    Exec(conn, Insert("Device", 10, 0, 99, 1, "0xAABBCCDDEEFF", 8, "127.0.0.6", 9, 4521));
                    // A single StorageServer row with c23 set to 0. All other columns keep their
                    // 900+index defaults.
                    Exec(conn, Create("StorageServer", 24));
                    Exec(conn, Insert("StorageServer", 24, 23, 0));
                    // The StorageDisk rows expect DiskList.txt to hold c1 and c2 of each row, in
                    // insert order.
                    Exec(conn, Create("StorageDisk", 3, 1));
                    Exec(conn, Insert("StorageDisk", 3, 0, 1, 1, "D:", 2, 1));
                    Exec(conn, Insert("StorageDisk", 3, 0, 2, 1, "E:", 2, 0));
                }

                Assert.Equal(0, RunProgram(folder));

                // Drive bits 2, 3 and 25 appear as "CDZ", and CAM-B's zero drive bits appear as a
                // single space. The key-minus-one value (4, 5) follows retention and schedule. The
                // two booleans are arb != 0 and then audio != 0.
                Assert.Equal(new[] {
                    "CAM-A,127.0.0.5,CDZ,0,30,11,4,False,True,1,2,3,4,5,6,7,8,9,0,0,False,4520",
                    "CAM-B,127.0.0.5, ,0,7,12,5,True,False,11,12,13,14,15,16,17,18,19,0,0,False,4520",
                }, File.ReadAllLines(folder + "CameraList.txt"));
                Assert.Equal(new[] { "D:,1", "E:,0" }, File.ReadAllLines(folder + "DiskList.txt"));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void NullAndSmallIntegerCameraColumnsAreReadAndEveryCameraIsListed()
        {
            string folder = NewFolder();
            try
            {
                using (var conn = new OdbcConnection("Driver=SQLite3;Database=" + folder + "MS_MASTER.mdb"))
                {
                    conn.Open();
                    // The Replace finds "c55 INTEGER" because 55 is not in the TEXT list. This
                    // makes the arb column SMALLINT.
                    Exec(conn, Create("Camera", 56, 1, 41).Replace("c55 INTEGER", "c55 SMALLINT"));
                    Exec(conn, Insert("Camera", 56, Camera(5, "OID-1", 1, 0, 1, 30, 1, 1, "CAM-A")));
                    Exec(conn, Insert("Camera", 56, Camera(6, "OID-2", 2, 0, 11, 7, 0, 0, "CAM-B")));
                    // Sets CAM-B's fifth duration, 15, to NULL. The expected line shows 0 in its
                    // place.
                    Exec(conn, "update Camera set c16 = NULL where c0 = 6");
                }

                Assert.Equal(0, RunProgram(folder));

                // There is no Device or ScheduleRecord table here. The address and drive fields
                // are spaces, the port is 0, and the schedule field carries the camera's own
                // values 1 and 2.
                Assert.Equal(new[] {
                    "CAM-A, , ,0,30,1,4,True,True,1,2,3,4,5,6,7,8,9,0,0,True,0",
                    "CAM-B, , ,0,7,2,5,False,False,11,12,13,14,0,16,17,18,19,0,0,True,0",
                }, File.ReadAllLines(folder + "CameraList.txt"));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Fact]
        public void FolderWithoutDatabaseGivesEmptyListsAndCreatesNoDatabase()
        {
            string folder = NewFolder();
            try
            {
                Assert.Equal(0, RunProgram(folder));

                Assert.Empty(File.ReadAllLines(folder + "CameraList.txt"));
                Assert.Empty(File.ReadAllLines(folder + "DiskList.txt"));
                // No database file may be left behind by a run that found none.
                Assert.False(File.Exists(folder + "MS_MASTER.mdb"));
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
