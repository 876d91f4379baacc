/*
 * Reads camera, schedule, device, storage and disk settings from the Jet database file
 * MS_MASTER.mdb and writes them out as comma-separated text files. Main joins its arguments into a
 * directory prefix, opens the database through Access, then calls the table loaders in a fixed
 * order. GetCameraTable creates one MEDIA_CHANNEL per Camera row, and GetScheduleTable and
 * GetDeviceTable then rewrite fields of those same objects by matching keys. GetDriveTable stores
 * one overwrite flag in the Access instance, and GetDiskTable fills a separate DISK_STATUS list.
 * Each table loader returns false without reading unless Open succeeded, and the results go to
 * CameraList.txt and DiskList.txt under the same prefix.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace AccessDB
{
    /// <summary>
    /// One camera's settings, gathered across several tables; each loader fills only some of these
    /// fields, so the rest keep the constructor's defaults.
    /// </summary>
    public class MEDIA_CHANNEL
    {
        public string id;
        /// <summary>
        /// Camera column 0 minus one, kept as text because GetDeviceTable matches it against Device
        /// column 0 by string comparison.
        /// </summary>
        public string uid;
        /// <summary>
        /// Starts as Camera column 10; GetScheduleTable replaces it with ScheduleRecord column 1
        /// when a row's column 0 equals it.
        /// </summary>
        public string scheduleId;
        /// <summary>
        /// Drive letters decoded from a DRIVE_INDEX bitmask, e.g. "CD"; a single space when the
        /// mask is 0.
        /// </summary>
        public string disks;
        public int retentionPeriod;
        /// <summary>
        /// No loader here sets this, so it is written out as the constructor's 0.
        /// </summary>
        public int protocol;
        /// <summary>
        /// Indexed by MEDIA_SCHEDULE_TYPE, whose six real values 0..5 match the array length.
        /// </summary>
        public MEDIA_RECORD_DURATION[] duration;
        public bool useAudioRecord;
        public bool useArbRecord;
        public bool useContinuousOnlyForLow;
        public bool useEncrypt;
        public bool useFailOver;
        public string ip;
        public string guid;
        /// <summary>
        /// Camera column 1; GetDeviceTable searches it for a 12-character piece of Device column 1.
        /// </summary>
        public string oid;
        public int devicePort;

        public MEDIA_CHANNEL()
        {
            this.id = "";
            this.uid = "";
            this.scheduleId = "";
            this.disks = "";
            this.retentionPeriod = 0;
            this.protocol = 0;
            // The elements are structs, so each starts zeroed and only its two duration fields are
            // set below.
            this.duration = new MEDIA_RECORD_DURATION[6]; // MEDIA_SCHEDULE_TYPE_SIZE=6
            // Defaults for a new channel; GetCameraTable overwrites all of them except the VLOSS
            // post duration, which stays 0.
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_MOTION].preDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_MOTION].postDuration = 10;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_SENSOR].preDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_SENSOR].postDuration = 10;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VLOSS].preDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VLOSS].postDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VA].preDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VA].postDuration = 10;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_AUDIO].preDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_AUDIO].postDuration = 10;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_CONTINUOUS].preDuration = 0;
            this.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_CONTINUOUS].postDuration = 0;
            this.useAudioRecord = true;
            this.useArbRecord = false;
            this.useContinuousOnlyForLow = false;
            this.useEncrypt = false;
            this.useFailOver = false;
            this.ip = "";
            this.guid = "";
            this.oid = "";
            this.devicePort = 0;
        }
    }; // MEDIA_CHANNEL;

    internal class Access
    {
        /// <summary>
        /// Holds DRIVE_INDEX.A..Z in order, so DRIVE_ALL[i] equals 1 &lt;&lt; i and index i maps to
        /// the letter 'A' + i.
        /// </summary>
        public DRIVE_INDEX[] DRIVE_ALL;
        OleDbConnection _conn;
        /// <summary>
        /// Acts as the "connection is open" flag: set by Open and Close, and checked by every table
        /// loader before it touches _conn.
        /// </summary>
        bool _isChanged;
        /// <summary>
        /// Defaults to true and is replaced only by GetDriveTable; Main writes it on every camera
        /// line.
        /// </summary>
        bool _boverwrite;
        List<DISK_STATUS> _disks;

        public Access()
        {
            this._conn = null;
            this._isChanged = false;
            this._boverwrite = true;
            DRIVE_ALL = new DRIVE_INDEX[26] {
                DRIVE_INDEX.A, DRIVE_INDEX.B, DRIVE_INDEX.C, DRIVE_INDEX.D, DRIVE_INDEX.E,
                DRIVE_INDEX.F, DRIVE_INDEX.G, DRIVE_INDEX.H, DRIVE_INDEX.I, DRIVE_INDEX.J,
                DRIVE_INDEX.K, DRIVE_INDEX.L, DRIVE_INDEX.M, DRIVE_INDEX.N, DRIVE_INDEX.O,
                DRIVE_INDEX.P, DRIVE_INDEX.Q, DRIVE_INDEX.R, DRIVE_INDEX.S, DRIVE_INDEX.T,
                DRIVE_INDEX.U, DRIVE_INDEX.V, DRIVE_INDEX.W, DRIVE_INDEX.X, DRIVE_INDEX.Y,
                DRIVE_INDEX.Z
            };
        }

        /// <summary>
        /// The finalizer closes and disposes the connection when the object is collected, if it was
        /// never closed.
        /// </summary>
        ~Access()
        {
            if (this._conn != null)
            {
                if (this._conn.State == ConnectionState.Open)
                {
                    this._conn.Close();
                }

                this._conn.Dispose();
            }
            this._isChanged = false;
        }

        /// <summary>
        /// strPath is a directory prefix with "MS_MASTER.mdb" appended directly, so it must end
        /// with a path separator. Returns whether the connection ended up open; any exception
        /// during construction or opening returns the flag's existing value, which is false for a
        /// fresh instance.
        /// </summary>
        public bool Open(string strPath)
        {
            try
            {
                this._conn = new OleDbConnection("Provider=Microsoft.JET.OLEDB.4.0;Data Source=" + strPath
                    + "MS_MASTER.mdb; Jet OLEDB:Database Password=<DB_PASSWORD>;");
                if (this._conn.State != ConnectionState.Open)
                {
                    this._conn.Open();
                }
                if (this._conn.State != ConnectionState.Open)
                {
                    this._isChanged = false;
                }
                else
                {
                    this._isChanged = true;
                }
            }
            catch (Exception e)
            {
                return this._isChanged;
            }

            return this._isChanged;
        }

        /// <summary>
        /// Needs a prior Open call, because it reads _conn.State without checking for null. Returns
        /// true only if the connection is still open afterwards.
        /// </summary>
        public bool Close()
        {
            if (this._conn.State == ConnectionState.Open)
            {
                this._conn.Close();
            }
            if (this._conn.State != ConnectionState.Open)
            {
                this._isChanged = false;
            }
            else
            {
                this._isChanged = true;
            }

            return this._isChanged;
        }
        static int ToInt(object value)
        {
            // Example: DBNull gives 0, a Yes value gives 1, and 7 gives 7.
            return value is DBNull ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// Appends one MEDIA_CHANNEL per Camera row, reading columns by position, so the code
        /// depends on the table's column order. Any exception stops the read and returns false,
        /// leaving the rows added so far in lstCamera.
        /// </summary>
        public bool GetCameraTable(List<MEDIA_CHANNEL> lstCamera)
        {
            if (this._isChanged == false)
            {
                return false;
            }
            if (this._conn == null)
            {
                return false;
            }
            try
            {
                OleDbCommand command = this._conn.CreateCommand();

                //tableName Camera
                command.CommandText = "select * from Camera";
                // The using statement covers the whole while loop below, so the reader is disposed
                // once the loop ends.
                using (OleDbDataReader reader = command.ExecuteReader())

                while (reader.Read())
                {
                    MEDIA_CHANNEL media = new MEDIA_CHANNEL();
                    media.id = reader.GetValue(41).ToString();
                    media.oid = reader.GetValue(1).ToString();
                    // ToInt reads a null column as 0 and converts any other integer or Yes/No
                    // column type, so such a value does not end the load midway.
                    int uid = ToInt(reader.GetValue(0));
                    // Example: a Camera column 0 value of 5 becomes uid "4".
                    media.uid = (uid - 1).ToString();
                    media.scheduleId = reader.GetValue(10).ToString();
                    string stg;
                    int diskind = ToInt(reader.GetValue(39));
                    if (diskind != 0)
                    {
                        // Tests each of the 26 drive bits. Example: diskind 12 has bits 2 and 3
                        // set, so i = 2 and i = 3 append 'C' and 'D' to give "CD".
                        for (int i = 0; i < 26; ++i)
                        {
                            if ((diskind & (int)DRIVE_ALL[i]) == (int)DRIVE_ALL[i])
                            {
                                stg = ((char)(i + 65)).ToString();
                                media.disks += stg;
                            }
                        }
                    }
                    else
                    {
                        media.disks = " ";
                    }

                    //continuonus record
                    media.duration[5].preDuration = 0;
                    media.duration[5].postDuration = 0;

                    media.duration[0].preDuration = ToInt(reader.GetValue(12));
                    media.duration[0].postDuration = ToInt(reader.GetValue(13));

                    media.duration[1].preDuration = ToInt(reader.GetValue(14));
                    media.duration[1].postDuration = ToInt(reader.GetValue(15));

                    // Index 2 (VLOSS) reads only a pre duration; its post duration keeps the
                    // default 0.
                    media.duration[2].preDuration = ToInt(reader.GetValue(16));

                    media.duration[3].preDuration = ToInt(reader.GetValue(17));
                    media.duration[3].postDuration = ToInt(reader.GetValue(18));

                    media.duration[4].preDuration = ToInt(reader.GetValue(50));
                    media.duration[4].postDuration = ToInt(reader.GetValue(51));

                    media.retentionPeriod = ToInt(reader.GetValue(48));
                    // Any positive value counts as true; 0 or null counts as false.
                    media.useAudioRecord = (ToInt(reader.GetValue(49)) > 0 ? true : false);
                    media.useArbRecord = (ToInt(reader.GetValue(55)) > 0 ? true : false);

                    //not exist usefields
                    media.useContinuousOnlyForLow = false;
                    media.useEncrypt = false;
                    media.useFailOver = false;

                    lstCamera.Add(media);
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Must run after GetCameraTable, since it only rewrites scheduleId on channels already in
        /// lstCamera. A channel whose id matches no ScheduleRecord row keeps the raw Camera column
        /// 10 value.
        /// </summary>
        public bool GetScheduleTable(List<MEDIA_CHANNEL> lstCamera)
        {
            if (this._isChanged == false)
            {
                return false;
            }
            if (this._conn == null)
            {
                return false;
            }
            try
            {
                OleDbCommand command = this._conn.CreateCommand();

                //tableName ScheduleRecord
                command.CommandText = "select * from ScheduleRecord";
                using (OleDbDataReader reader = command.ExecuteReader())

                while (reader.Read())
                {
                    foreach (MEDIA_CHANNEL media in lstCamera)
                    {
                        string strScheduleId = reader.GetValue(0).ToString();
                        // Ordinal-style string equality via CompareTo; the scheduleId read from
                        // Camera is matched as text against ScheduleRecord column 0.
                        if (media.scheduleId.CompareTo(strScheduleId) == 0)
                        {
                            media.scheduleId = reader.GetValue(1).ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills ip and devicePort on channels already loaded by GetCameraTable, going through each
        /// Device row against every channel.
        /// </summary>
        public bool GetDeviceTable(List<MEDIA_CHANNEL> lstCamera)
        {
            if (this._isChanged == false)
            {
                return false;
            }
            if (this._conn == null)
            {
                return false;
            }
            try
            {
                OleDbCommand command = this._conn.CreateCommand();

                //tableName Device
                command.CommandText = "select * from Device";
                // Declared outside the row loop, so it carries the last uid-matched ip across
                // rows; a later row's oid match takes whatever ip an earlier row matched, or "" if
                // none has matched yet.
                string macIp = "";
                using (OleDbDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    foreach (MEDIA_CHANNEL media in lstCamera)
                    {
                        string strUid = reader.GetValue(0).ToString();
                        if (media.uid.CompareTo(strUid) == 0)
                        {
                            media.ip = reader.GetValue(8).ToString();
                            media.devicePort = ToInt(reader.GetValue(9));
                            macIp = media.ip;
                        }
                        else
                        {
                            // Takes characters 2..13 of Device column 1. A value shorter than 14
                            // characters throws here, which ends the load and returns false.
                            string strHead = reader.GetValue(1).ToString().Substring(2, 12);
                            if (media.oid.Contains(strHead))
                            {
                                media.ip = macIp;
                                media.devicePort = ToInt(reader.GetValue(9));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads StorageServer rows and sets _boverwrite from column 23 of each, so the last row
        /// decides the flag; an empty table leaves the default true.
        /// </summary>
        public bool GetDriveTable()
        {
            if (this._isChanged == false)
            {
                return false;
            }
            if (this._conn == null)
            {
                return false;
            }
            try
            {
                OleDbCommand command = this._conn.CreateCommand();

                //tableName StorageServer
                command.CommandText = "select * from StorageServer";
                using (OleDbDataReader reader = command.ExecuteReader())

                while (reader.Read())
                {
                    _boverwrite = (ToInt(reader.GetValue(23)) > 0 ? true : false);
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends one DISK_STATUS per StorageDisk row, taking the name from column 1 and the
        /// status from column 2.
        /// </summary>
        public bool GetDiskTable(List<DISK_STATUS> lstDisk)
        {
            if (this._isChanged == false)
            {
                return false;
            }
            if (this._conn == null)
            {
                return false;
            }
            try
            {
                OleDbCommand command = this._conn.CreateCommand();

                //tableName StorageDisk
                command.CommandText = "select * from StorageDisk";
                using (OleDbDataReader reader = command.ExecuteReader())

                while (reader.Read())
                {
                    // An unassigned struct local is allowed here because both of its fields are
                    // set before it is added.
                    DISK_STATUS disk;
                    disk.name = reader.GetValue(1).ToString();
                    disk.status = ToInt(reader.GetValue(2));
                    lstDisk.Add(disk);
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs psql through a hidden cmd.exe to dump guid/tcp pairs into SSM2.0.txt under the
        /// output prefix, then sets guid on each channel whose ip equals a line's tcp value. It
        /// relies on ip already being filled by GetDeviceTable.
        /// </summary>
        bool GetSMDB(string output, List<MEDIA_CHANNEL> lstCamera)
        {
            Process cmd = new Process();
            cmd.StartInfo.FileName = "cmd.exe";
            cmd.StartInfo.RedirectStandardInput = true;
            cmd.StartInfo.RedirectStandardOutput = true;
            cmd.StartInfo.CreateNoWindow = true;
            cmd.StartInfo.UseShellExecute = false;
            cmd.Start();

            string strline;
            char[] delimiterChars = { ' ', ',', '\n' };
            // execute ssm_user_database script
            cmd.StandardInput.WriteLine(output + "psql.exe -d SSM_v2.00.0 -U ssm_user -p 9876 -t -A -F\",\" " +
                        "-c \"select a.guid, b.tcp from ssm_base_entity as a, ssm_channel as b where a.guid=b.guid and b.tcp is not null\" > " + output + "SSM2.0.txt");
            cmd.StandardInput.Flush();
            cmd.StandardInput.Close();
            // Closing stdin ends the cmd session, so WaitForExit returns only after the redirect
            // has finished writing the file.
            cmd.WaitForExit();

            System.IO.StreamReader file = new System.IO.StreamReader(output + "SSM2.0.txt");
            // reading each line
            while ((strline = file.ReadLine()) != null)
            {
                string[] strParseToString = strline.Split(delimiterChars);
                // Only lines that split into exactly two parts count; a value containing a space
                // or comma yields more parts and is ignored.
                if (strParseToString.Length == 2)
                {
                    foreach (MEDIA_CHANNEL media in lstCamera)
                    {
                        if (media.ip.CompareTo(strParseToString[1]) == 0)
                        {
                            media.guid = strParseToString[0];
                        }
                    }
                }
            }
            file.Close();

            return true;
        }

        /// <summary>
        /// Every argument is joined with single spaces into one directory prefix, so an unquoted
        /// path with spaces is rebuilt. The load order matters: Open first, GetCameraTable before
        /// the schedule and device loaders that update its channels, and Close after the last read.
        /// </summary>
        static void Main(string[] args)
        {
            string path = "";
            for (int i = 0; i < args.Length; i++)
            {
                path += args[i];
                if (i != args.Length - 1)
                    path += " ";
            }

            Access mdb = new Access();
            List<MEDIA_CHANNEL> lstCamera = new List<MEDIA_CHANNEL>();
            List<DISK_STATUS> lstDisk = new List<DISK_STATUS>();
            // Return values are not checked; if Open fails, every loader returns false at once and
            // the output files are written empty.
            mdb.Open(path);
            mdb.GetCameraTable(lstCamera);
            mdb.GetScheduleTable(lstCamera);
            mdb.GetDeviceTable(lstCamera);
            mdb.GetDriveTable();
            mdb.GetDiskTable(lstDisk);
            mdb.Close();

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(path + "CameraList.txt"))
            {
                foreach (MEDIA_CHANNEL media in lstCamera)
                {
                    // An empty id, else an empty ip, else an empty scheduleId is written as a
                    // single space, so that field is not blank in the line.
                    if (media.id.CompareTo("") == 0)
                    {
                        media.id = " ";
                    }
                    else if (media.ip.CompareTo("") == 0)
                    {
                        media.ip = " ";
                    }
                    else if (media.scheduleId.CompareTo("") == 0)
                    {
                        media.scheduleId = " ";
                    }
                    // One line per camera with 22 comma-separated fields; the VLOSS post duration
                    // is left out, and the bool fields print as "True" or "False".
                    string _wline = media.id
                        + "," + media.ip
                        + "," + media.disks
                        + "," + media.protocol
                        + "," + media.retentionPeriod
                        + "," + media.scheduleId
                        + "," + media.uid
                        + "," + media.useArbRecord.ToString()
                        + "," + media.useAudioRecord.ToString()
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_MOTION].preDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_MOTION].postDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_SENSOR].preDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_SENSOR].postDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VLOSS].preDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VA].preDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_VA].postDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_AUDIO].preDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_AUDIO].postDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_CONTINUOUS].preDuration
                        + "," + media.duration[(int)MEDIA_SCHEDULE_TYPE.MEDIA_SCHEDULE_TYPE_CONTINUOUS].postDuration
                        + "," + mdb._boverwrite.ToString()
                        + "," + media.devicePort;
                    file.WriteLine(_wline);
                }
            }

            // Writes each disk as "name,status" in StorageDisk row order.
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(path + "DiskList.txt"))
            {
                foreach (DISK_STATUS strDisk in lstDisk)
                {
                    string _wdline = strDisk.name + "," + strDisk.status;
                    file.WriteLine(_wdline);
                }
            }
        }
    } // class Access;

    ///////////////////////////structure for enum;
    public struct DISK_STATUS
    {
        public string name;
        public int status;
    };
    /// <summary>
    /// One bit per drive letter, combined into the integer mask stored in Camera column 39; NONE
    /// (0) means no drive.
    /// </summary>
    public enum DRIVE_INDEX
    {
        NONE = 0,
        A = (1 << 0),
        B = (1 << 1),
        C = (1 << 2),
        D = (1 << 3),
        E = (1 << 4),
        F = (1 << 5),
        G = (1 << 6),
        H = (1 << 7),
        I = (1 << 8),
        J = (1 << 9),
        K = (1 << 10),
        L = (1 << 11),
        M = (1 << 12),
        N = (1 << 13),
        O = (1 << 14),
        P = (1 << 15),
        Q = (1 << 16),
        R = (1 << 17),
        S = (1 << 18),
        T = (1 << 19),
        U = (1 << 20),
        V = (1 << 21),
        W = (1 << 22),
        X = (1 << 23),
        Y = (1 << 24),
        Z = (1 << 25),
    }; // MEDIA_DRIVE_INDEX;
    public struct MEDIA_RECORD_DURATION
    {
        /// <summary>
        /// Never read or written in this code; the structs start it at 0.
        /// </summary>
        public uint eventID; // unused
        public int preDuration;
        public int postDuration;
    };

    /// <summary>
    /// Used as indexes into MEDIA_CHANNEL.duration; SIZE gives the array length rather than a
    /// schedule type.
    /// </summary>
    enum MEDIA_SCHEDULE_TYPE
    {
        MEDIA_SCHEDULE_TYPE_MOTION = 0,
        MEDIA_SCHEDULE_TYPE_SENSOR = 1,
        MEDIA_SCHEDULE_TYPE_VLOSS = 2,
        MEDIA_SCHEDULE_TYPE_VA = 3,
        MEDIA_SCHEDULE_TYPE_AUDIO = 4,
        MEDIA_SCHEDULE_TYPE_CONTINUOUS = 5,
        MEDIA_SCHEDULE_TYPE_SIZE = 6
    }; //MEDIA_SCHEDULE_TYPE;
}
