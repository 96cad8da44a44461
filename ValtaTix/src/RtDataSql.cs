/*
 * Keeps one host's contact, address and license records in a SQLite file named licenses3.sdb under
 * a data folder, and mirrors them in memory through the Contact, Address and License members.
 * InitializeRt has to run first. It creates the folder and file, opens the connection, creates any
 * missing tables, may copy rows over from an older licenses.sdb, and then checks the stored schema
 * version. LoadData fills the in-memory objects from rows whose HostID contains the host id.
 * SaveAddress, SaveContact and SaveLicense write them back, inserting when the id is "0" and
 * updating otherwise. Every query runs through one shared command object, and most failures are
 * reported through the OnError event as well as by a false return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Data.SQLite;
using System.Windows.Forms;

namespace ValtaTix
{
    /// <summary>
    /// Holds the open database and the data of one host. The host id set by InitializeRt is used in
    /// every LIKE filter here and is written as the HostID of every license that SaveLicense
    /// stores.
    /// </summary>
    class RtDataSql
    {
        /// <summary>
        /// Connection to licenses3.sdb, created and opened in InitDB3. After a successful open it
        /// stays open, since nothing here closes it again.
        /// </summary>
        SQLiteConnection mDB3Connection;
        /// <summary>
        /// The single command reused by all queries. Each method sets CommandText and clears
        /// Parameters before binding its own, because the previous call leaves its text and
        /// parameters behind. The instance made in the constructor has no connection; InitDB3
        /// replaces it with one bound to the database.
        /// </summary>
        SQLiteCommand mDB3Command;
        /// <summary>
        /// In-memory copy of the host's address row; the contact field below plays the same part
        /// for the contact row. LoadData overwrites their fields in place, and SaveAddress and
        /// SaveContact write them back.
        /// </summary>
        private ContactData mHContact;
        private AddressData mHAddress;
        /// <summary>
        /// License rows loaded for the host. LoadData replaces this list with a new one, so a list
        /// obtained earlier through License does not see later loads. SaveLicense appends new rows
        /// to whichever list is current.
        /// </summary>
        private List<Lic> mHLicense;
        /// <summary>
        /// Host id given to InitializeRt. It is used as a substring in LIKE patterns ("%" + id +
        /// "%") and is bound as HostID for every license saved.
        /// </summary>
        private string mHostId;
        /// <summary>
        /// Schema version written into the version table when that table is created, and compared
        /// with the stored value each time the database is opened.
        /// </summary>
        private const string mDbVersion = "1";

        /// <summary>
        /// Signature of the error callback. It receives only a text message; the failing method
        /// separately returns false.
        /// </summary>
        public delegate void ErrorMessage(string pMessage);

        /// <summary>
        /// Raised with a message on most file and database failures. The method that failed also
        /// returns false.
        /// </summary>
        public event ErrorMessage OnError;
        /// <summary>
        /// License states are stored as their integer values, None=0 through Fault=4, by the cast
        /// in SaveLicense and the switch in LoadData. Reordering or inserting members therefore
        /// changes what existing rows mean.
        /// </summary>
        public enum ELicenseState
        {
            None,
            Pending,
            Licensed,
            Invalid,
            Fault
        }
        /// <summary>
        /// Request state is stored as 0 for None and 1 for Requested, through the same
        /// cast-and-switch pairing as the license state.
        /// </summary>
        public enum ERequestState
        {
            None,
            Requested
        }

        /// <summary>
        /// Plain holder for one contacts row. An id of "0" marks a contact not yet in the database,
        /// so SaveContact inserts it; any other value is the row id used by the update. DataValid
        /// is stored in the table as "Y" or "N".
        /// </summary>
        public class ContactData
        {
            private string mId;
            private bool mDataValid;
            private string mCustomerNo;
            private string mSalutation;
            private string mFirstName;
            private string mSecondName;
            private string mLastName;
            private string mMail;
            private string mWorkPhone;
            private string mFax;
            private string mPager;
            private string mMobile;
            private string mHostId;

            public string id
            {
                get { return mId; }
                set { mId = value; }
            }
            public bool DataValid
            {
                get { return mDataValid; }
                set { mDataValid = value; }
            }
            public string CustomerNo
            {
                get { return mCustomerNo; }
                set { mCustomerNo = value; }
            }
            public string Salutation
            {
                get { return mSalutation; }
                set { mSalutation = value; }
            }
            public string FirstName
            {
                get { return mFirstName; }
                set { mFirstName = value; }
            }
            public string SecondName
            {
                get { return mSecondName; }
                set { mSecondName = value; }
            }
            public string LastName
            {
                get { return mLastName; }
                set { mLastName = value; }
            }
            public string Mail
            {
                get { return mMail; }
                set { mMail = value; }
            }
            public string WorkPhone
            {
                get { return mWorkPhone; }
                set { mWorkPhone = value; }
            }
            public string Fax
            {
                get { return mFax; }
                set { mFax = value; }
            }
            public string Pager
            {
                get { return mPager; }
                set { mPager = value; }
            }
            public string Mobile
            {
                get { return mMobile; }
                set { mMobile = value; }
            }
            public string HostId
            {
                get { return mHostId; }
                set { mHostId=value; }
            }
        }

        /// <summary>
        /// Plain holder for one adresses row, with the same rules as ContactData. An id of "0"
        /// makes SaveAddress insert, and DataValid maps to "Y" or "N" in the table.
        /// </summary>
        public class AddressData
        {
            private string mid;
            private bool mDataValid;
            private string mCity;
            private string mCompany;
            private string mCityPcode;
            private string mCountry;
            private string mDepartment;
            private string mPBox;
            private string mPBoxPcode;
            private string mState;
            private string mStreet;
            private string mJobFunction;
            private string mWeb;
            private string mHostId;

            public string id
            {
                get { return mid;}
                set { mid=value;}
            }
            public bool DataValid
            {
                get { return mDataValid;}
                set { mDataValid=value;}
            }
            public string City
            {
                get { return mCity;}
                set { mCity=value;}
            }
            public string Company
            {
                get { return mCompany;}
                set { mCompany=value;}
            }
            public string CityPcode
            {
                get { return mCityPcode;}
                set { mCityPcode=value;}
            }
            public string Country
            {
                get { return mCountry;}
                set { mCountry=value;}
            }
            public string Department
            {
                get { return mDepartment;}
                set { mDepartment=value;}
            }
            public string PBox
            {
                get { return mPBox;}
                set { mPBox=value;}
            }
            public string PBoxPcode
            {
                get { return mPBoxPcode;}
                set { mPBoxPcode=value;}
            }
            public string State
            {
                get { return mState;}
                set { mState=value;}
            }
            public string Street
            {
                get { return mStreet;}
                set { mStreet=value;}
            }
            public string JobFunction
            {
                get { return mJobFunction;}
                set { mJobFunction=value;}
            }
            public string Web
            {
                get { return mWeb;}
                set { mWeb=value;}
            }
            public string HostId
            {
                get { return mHostId;}
                set { mHostId=value;}
            }
        }

        /// <summary>
        /// One licenses row. Its id follows the same rule, where "0" means new. The contact and
        /// adress members hold the related row ids as decimal text. RequestTimestamp is written as
        /// a number but read back by parsing the stored text.
        /// </summary>
        public class Lic
        {
            private string mid;
            private bool mDataValid;
            private string mLicense;
            private long mRequestTimestamp;
            private ELicenseState mLicenceState;
            private ERequestState mRequestState;
            private string mHostId;
            private string mcontact;
            private string madress;
            private int mApplication;

            public string id
            {
                get { return mid; }
                set { mid = value; }
            }
            public bool DataValid
            {
                get { return mDataValid; }
                set { mDataValid = value; }
            }
            public string License
            {
                get { return mLicense; }
                set { mLicense = value; }
            }
            /// <summary>
            /// Kept in a text column. LoadData turns it back into a number with Int64.Parse, so the
            /// column is expected to hold only digits.
            /// </summary>
            public Int64 RequestTimestamp
            {
                get { return mRequestTimestamp; }
                set { mRequestTimestamp = value; }
            }
            public ELicenseState LicenceState
            {
                get { return mLicenceState;}
                set { mLicenceState=value;}
            }
            public ERequestState RequestState
            {
                get { return mRequestState; }
                set { mRequestState = value; }
            }
            public string HostId
            {
                get { return mHostId; }
                set { mHostId = value; }
            }
            /// <summary>
            /// Id of a contacts row as text, e.g. "3". SaveLicense binds this string to the integer
            /// Contact column, and the adress member below is bound to Address in the same way.
            /// </summary>
            public string contact
            {
                get { return mcontact; }
                set { mcontact = value; }
            }
            public string adress
            {
                get { return madress; }
                set { madress = value; }
            }
            /// <summary>
            /// LoadData reads this column with GetInt16, so stored values are expected to stay
            /// within -32768 to 32767.
            /// </summary>
            public int Application
            {
                get { return mApplication;}
                set { mApplication=value;}
            }
        }

        /// <summary>
        /// Exposes the held contact object itself. Setting it replaces the object that LoadData
        /// fills and SaveContact writes.
        /// </summary>
        public ContactData Contact
        {
            get {return mHContact;}
            set { mHContact=value;}
        }
        public AddressData Address
        {
            get { return mHAddress; }
            set { mHAddress = value; }
        }
        /// <summary>
        /// Read-only reference to the current license list; see the field comment for when it is
        /// replaced.
        /// </summary>
        public List<Lic> License
        {
            get { return mHLicense; }
        }

        /// <summary>
        /// Builds empty holders and a command with no connection, so the properties are never null
        /// before InitializeRt. Queries still need InitializeRt to have succeeded first.
        /// </summary>
        public RtDataSql()
        {
            mHContact = new ContactData();
            mHAddress = new AddressData();
            mHLicense = new List<Lic>();
            mDB3Command = new SQLiteCommand();
        }

        /// <summary>
        /// Prepares storage under pBasePath. Returns true only when the data folder exists, the
        /// database opens with its tables, any migration succeeds and the stored version matches.
        /// </summary>
        public bool InitializeRt(string pHostId, string pBasePath)
        {
            mHostId = pHostId;
            // For a base path of C:\App this gives C:\App\data\ with a trailing separator.
            // DBUpdate relies on that separator when it appends the old file name directly.
            string licDir = pBasePath + "\\data\\";
            // The || short-circuits, so InitDB3 runs only once the folder exists.
            if (!mkDir(licDir) || !InitDB3(licDir))
            {
                return false;
            }
            return true;
        }

        #region private

        /// <summary>
        /// Returns true when the folder already exists or has been created.
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private bool mkDir(string pDir)
        {
            if (Directory.Exists(pDir))
            {
                return true;
            }
            try
            {
                // Any exception, for example from a bad path or missing rights, is turned into an
                // OnError message and a false return.
                Directory.CreateDirectory(pDir);
            }
            catch
            {
                OnError("Failed to create directory " + pDir);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates an empty file only if none exists, so that the later open finds a file. If the
        /// file is already there it returns true without touching it.
        /// </summary>
        private bool touch(string pFile)
        {
            if (File.Exists(pFile))
            {
                return true;
            }

            try
            {
                // Close releases the file handle at once, so that SQLite can open the zero-length
                // file, which it treats as an empty database.
                File.Create(pFile).Close();
            }
            catch
            {
                OnError("Failed to create database " + pFile);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens or creates licenses3.sdb in pDir and makes sure the tables exist. It copies rows
        /// from licenses.sdb when the new file is being created in a 32-bit process and the old
        /// file exists. Finally it checks the stored version against mDbVersion.
        /// </summary>
        private bool InitDB3(string pDir)
        {
            bool lUpdOld = false;
            // Migration is considered only when the new file does not exist yet. Once
            // licenses3.sdb exists, the old file is not read again.
            if (!File.Exists(pDir + "\\licenses3.sdb"))
            {
                // IntPtr.Size reveals the process bitness. A 64-bit process therefore starts with
                // an empty new database even when licenses.sdb is present.
                if (Is32Bit())
                {
                    if (File.Exists(pDir + "\\licenses.sdb") == true)
                    {
                        if (File.Exists(pDir + "\\licenses3.sdb") == false)
                        {
                            //Update alte DB auf Basis
                            lUpdOld = true;
                        }
                    }
                }
                // The migration flag is decided before this call creates the file, because
                // afterwards the existence test could no longer tell a new database from an
                // existing one.
                if (!touch(pDir + "\\licenses3.sdb"))
                {
                    return false;
                }
            }
            mDB3Connection = new SQLiteConnection();
            // UTF8Encoding=True makes the provider store and read text as UTF-8.
            mDB3Connection.ConnectionString = "Data Source = " + pDir + "\\licenses3.sdb;UTF8Encoding=True";
            try
            {
                mDB3Connection.Open();
            }
            catch
            {
                mDB3Connection.Close();
                OnError("Failed to open database");
                return false;
            }

            // From here on, every method uses a command bound to this connection.
            mDB3Command = mDB3Connection.CreateCommand();
            // The tables have to exist before the copy below inserts into them and before the
            // version row is read.
            if (!CreateTables3())
            {
                return false;
            }
            // The copy runs after CreateTables3 has already written the version row, so a migrated
            // database passes the version check that follows.
            if (lUpdOld)
            {
                //Alten Datenbestand einspielen
                if (!DBUpdate(pDir))
                {
                    return false;
                }
            }
            // Only the first row of version is read. A missing row, or a value other than
            // mDbVersion, fails initialization with the connection left open.
            bool vRet=true;
            mDB3Command.CommandText = "SELECT * FROM version";
            IDataReader dr = mDB3Command.ExecuteReader();
            if (!dr.Read())
            {
                OnError("DB invalid");
                vRet = false;
            }
            else
            {
                // licdbver is read as a 16-bit integer and compared as text. With mDbVersion "1",
                // a stored 1 passes and a stored 2 raises "DB-Version mismatch".
                if (dr.GetInt16(0).ToString() != mDbVersion)
                {
                    OnError("DB-Version mismatch");
                    vRet = false;
                }
            }
            dr.Close();
            return vRet;
        }

        /// <summary>
        /// Rows are copied from licenses.sdb in the order address, contact, licenses. A host with
        /// no address or contact row in the old file has none copied, and its licenses still are.
        /// </summary>
        private bool DBUpdate(string pDir)
        {
            // The old file is opened on its own connection, which is closed on every exit path
            // below. pDir already ends with a separator, so the file name is appended without one.
            SQLiteConnection OldDBConnection=new SQLiteConnection("Data Source = " + pDir + "licenses.sdb;UTF8Encoding=True");
            SQLiteCommand OldDBCommand;
            try
            {
                OldDBConnection.Open();
                OldDBCommand = OldDBConnection.CreateCommand();
            }
            catch
            {
                OldDBConnection.Close();
                return false;
            }
            // The steps run in the order address, contact, licenses. The first step that fails
            // stops the rest and closes the old connection.
            if (!DumpAdress2(OldDBCommand))
            {
                OldDBConnection.Close();
                return false;
            }
            if (!DumpContact2(OldDBCommand))
            {
                OldDBConnection.Close();
                return false;
            }
            if (!DumpLicenses2(OldDBCommand))
            {
                OldDBConnection.Close();
                return false;
            }
            OldDBConnection.Close();

            return true;
        }

        /// <summary>
        /// Copies every license of the host from the old database into the new one, in ascending
        /// old id. The new rows get fresh ids from the new table, while Contact and Address keep
        /// the numbers found in the old rows.
        /// </summary>
        private bool DumpLicenses2(SQLiteCommand pCmd)
        {
            // HostID like "%" + host + "%" matches any HostID that contains the host id, so a host
            // "AB" also matches "XABY".
            pCmd.CommandText = "SELECT * FROM licenses WHERE HostID like @HostIdPattern ORDER BY id ASC";
            pCmd.Parameters.Clear();
            pCmd.Parameters.AddWithValue("@HostIdPattern", "%" + mHostId + "%");
            IDataReader dr;
            try
            {
                dr = pCmd.ExecuteReader();
            }
            catch
            {
                OnError("Failed to get licenses from database");
                return false;
            }
            string sSqlIns;
            while (dr.Read())
            {
                // Old columns are read by position. Column 0, the old id, is skipped, and columns
                // 1 to 9 map in order onto the inserted columns.
                sSqlIns= "INSERT INTO licenses (DataValid,license,LicenseState,RequestState,RequestTimestamp,HostID,Contact,Address,Application) VALUES ("
                    + "@DataValid,@License,@LicenseState,@RequestState,@RequestTimestamp,@HostId,@Contact,@Address,@Application"
                    + ")";
                mDB3Command.CommandText = sSqlIns;
                mDB3Command.Parameters.Clear();
                mDB3Command.Parameters.AddWithValue("@DataValid", dr.GetString(1));
                mDB3Command.Parameters.AddWithValue("@License", dr.GetString(2));
                // States and link ids are read as 16-bit integers, while DataValid and
                // RequestTimestamp are copied as text.
                mDB3Command.Parameters.AddWithValue("@LicenseState", dr.GetInt16(3));
                mDB3Command.Parameters.AddWithValue("@RequestState", dr.GetInt16(4));
                mDB3Command.Parameters.AddWithValue("@RequestTimestamp", dr.GetString(5));
                mDB3Command.Parameters.AddWithValue("@HostId", dr.GetString(6));
                mDB3Command.Parameters.AddWithValue("@Contact", dr.GetInt16(7));
                mDB3Command.Parameters.AddWithValue("@Address", dr.GetInt16(8));
                mDB3Command.Parameters.AddWithValue("@Application", dr.GetInt16(9));
                try
                {
                    // The insert goes through the new connection while the reader on the old
                    // connection is still open, so both connections are in use at once.
                    mDB3Command.ExecuteNonQuery();
                }
                catch
                {
                    // When an insert fails, the reader is closed and the copy stops. Rows already
                    // inserted stay in the new database.
                    dr.Close();
                    OnError("Failed to save license with: " + sSqlIns);
                    return false;
                }
            }
            dr.Close();
            return true;
        }
        /// <summary>
        /// Copies at most one contact of the host, the first row the old database returns for the
        /// LIKE match.
        /// </summary>
        private bool DumpContact2(SQLiteCommand pCmd)
        {
            pCmd.CommandText = "SELECT * FROM contacts WHERE HostID like @HostIdPattern LIMIT 1";
            pCmd.Parameters.Clear();
            pCmd.Parameters.AddWithValue("@HostIdPattern", "%" + mHostId + "%");
            IDataReader dr;
            try
            {
                dr = pCmd.ExecuteReader();
            }
            catch
            {
                OnError("Failed to get contacts from database");
                return false;
            }
            // A missing contact leaves nothing to copy here; the licenses are copied after it.
            if (!dr.Read())
            {
                dr.Close();
                return true;
            }
            //ExsistingContact
            string sSqlIns = "INSERT INTO contacts (DataValid,CustomerNo,Salutation,FirstName,SecondName,LastName,Mail,WorkPhone,Fax,Pager,Mobile,HostID) VALUES ("
                + "@DataValid,@CustomerNo,@Salutation,@FirstName,@SecondName,@LastName,@Mail,@WorkPhone,@Fax,@Pager,@Mobile,@HostId"
                + ")";
            mDB3Command.CommandText = sSqlIns;
            mDB3Command.Parameters.Clear();
            // Columns 1 to 12 of the old row map in order onto the inserted columns. Column 0, the
            // old id, is not copied, so the new row gets its own id.
            mDB3Command.Parameters.AddWithValue("@DataValid", dr.GetString(1));
            mDB3Command.Parameters.AddWithValue("@CustomerNo", dr.GetString(2));
            mDB3Command.Parameters.AddWithValue("@Salutation", dr.GetString(3));
            mDB3Command.Parameters.AddWithValue("@FirstName", dr.GetString(4));
            mDB3Command.Parameters.AddWithValue("@SecondName", dr.GetString(5));
            mDB3Command.Parameters.AddWithValue("@LastName", dr.GetString(6));
            mDB3Command.Parameters.AddWithValue("@Mail", dr.GetString(7));
            mDB3Command.Parameters.AddWithValue("@WorkPhone", dr.GetString(8));
            mDB3Command.Parameters.AddWithValue("@Fax", dr.GetString(9));
            mDB3Command.Parameters.AddWithValue("@Pager", dr.GetString(10));
            mDB3Command.Parameters.AddWithValue("@Mobile", dr.GetString(11));
            // HostID is copied from the old row rather than taken from mHostId, so it may be any
            // text that contains the host id.
            mDB3Command.Parameters.AddWithValue("@HostId", dr.GetString(12));
            try
            {
                mDB3Command.ExecuteNonQuery();
            }
            catch
            {
                dr.Close();
                OnError("Failed to save contacts with: " + sSqlIns);
                return false;
            }
            dr.Close();
            return true;
        }

        /// <summary>
        /// Copies at most one address of the host, the same way DumpContact2 copies a contact,
        /// using old columns 1 to 13.
        /// </summary>
        private bool DumpAdress2(SQLiteCommand pCmd)
        {
            pCmd.CommandText = "SELECT * FROM adresses WHERE HostID like @HostIdPattern LIMIT 1";
            pCmd.Parameters.Clear();
            pCmd.Parameters.AddWithValue("@HostIdPattern", "%" + mHostId + "%");
            IDataReader dr;
            try
            {
                dr = pCmd.ExecuteReader();
            }
            catch
            {
                OnError("Failed to get adresses from database");
                return false;
            }
            // A missing address leaves nothing to copy here; contacts and licenses follow.
            if (!dr.Read())
            {
                dr.Close();
                return true;
            }
            //ExistingAddress
            string sSqlIns = "INSERT INTO adresses (DataValid,City,Company,CityPcode,Country,Department,PBox,PBoxPcode,State,Street,JobFunction,Web,HostID) VALUES ("
                + "@DataValid,@City,@Company,@CityPcode,@Country,@Department,@PBox,@PBoxPcode,@State,@Street,@JobFunction,@Web,@HostId"
                + ")";
            mDB3Command.CommandText = sSqlIns;
            mDB3Command.Parameters.Clear();
            // Positions follow the old adresses table: column 0 is the id and is left out, and
            // columns 1 to 13 map in order.
            mDB3Command.Parameters.AddWithValue("@DataValid", dr.GetString(1));
            mDB3Command.Parameters.AddWithValue("@City", dr.GetString(2));
            mDB3Command.Parameters.AddWithValue("@Company", dr.GetString(3));
            mDB3Command.Parameters.AddWithValue("@CityPcode", dr.GetString(4));
            mDB3Command.Parameters.AddWithValue("@Country", dr.GetString(5));
            mDB3Command.Parameters.AddWithValue("@Department", dr.GetString(6));
            mDB3Command.Parameters.AddWithValue("@PBox", dr.GetString(7));
            mDB3Command.Parameters.AddWithValue("@PBoxPcode", dr.GetString(8));
            mDB3Command.Parameters.AddWithValue("@State", dr.GetString(9));
            mDB3Command.Parameters.AddWithValue("@Street", dr.GetString(10));
            mDB3Command.Parameters.AddWithValue("@JobFunction", dr.GetString(11));
            mDB3Command.Parameters.AddWithValue("@Web", dr.GetString(12));
            mDB3Command.Parameters.AddWithValue("@HostId", dr.GetString(13));
            try
            {
                mDB3Command.ExecuteNonQuery();
            }
            catch
            {
                dr.Close();
                OnError("Failed to save address with: " + sSqlIns);
                return false;
            }
            dr.Close();
            return true;
        }

        /// <summary>
        /// True in a 32-bit process, where pointers are 4 bytes wide.
        /// </summary>
        private Boolean Is32Bit()
        {
            return IntPtr.Size == 4;
        }

        /// <summary>
        /// Lists the existing tables, then creates whichever of licenses, adresses, contacts and
        /// version is missing. It returns false only when a create statement reports changed rows.
        /// A create that throws is reported through OnError but leaves the result true.
        /// </summary>
        private bool CreateTables3()
        {
            bool lNewLice = true;
            bool lNewAdr = true;
            bool lNewCon = true;
            bool lNewVersion= true;
            // licenses.id is an INTEGER PRIMARY KEY, so SQLite assigns it whenever an insert
            // leaves it out, as every insert here does.
            string sqlCreateLic = "CREATE TABLE [licenses] ([id] INTEGER  NOT NULL PRIMARY KEY, [DataValid] bOOLEAN  NOT NULL,[license] vARCHAR(29)  NOT NULL, [LicenseState] iNTEGER DEFAULT '0' NOT NULL, [RequestState] iNTEGER DEFAULT '0' NOT NULL,[RequestTimestamp] vARCHAR(50), [HostID] vARCHAR(19)  NOT NULL, [Contact] iNTEGER  NULL, [Address] iNTEGER  NULL,[Application] INTEGER)";
            string sqlCreateAdr = "CREATE TABLE [adresses] ([id] INTEGER  PRIMARY KEY NOT NULL,[DataValid] bOOLEAN  NOT NULL,[City] vARCHAR(30)  NULL, [Company] vARCHAR(30)  NULL, [CityPcode] vARCHAR(20)  NULL, [Country] vARCHAR(30)  NULL, [Department] vARCHAR(30)  NULL, [PBox] vARCHAR(20)  NULL, [PBoxPcode] vARCHAR(20)  NULL, [State] vARCHAR(30)  NULL, [Street] vARCHAR(30)  NULL, [JobFunction] vARCHAR(30)  NULL, [Web] vARCHAR(30)  NULL, [HostID] vARCHAR(19)  NULL)";
            string sqlCreateCon = "CREATE TABLE [contacts] ([id] INTEGER  PRIMARY KEY NOT NULL, [DataValid] bOOLEAN  NULL,[CustomerNo] vARCHAR(20)  NULL,[Salutation] vARCHAR(20)  NULL,[FirstName] vARCHAR(20)  NULL,[SecondName] vARCHAR(20)  NULL,[LastName] vARCHAR(50)  NULL, [Mail] vARCHAR(50)  NULL, [WorkPhone] vARCHAR(30)  NULL, [Fax] vARCHAR(30)  NULL,[Pager] vARCHAR(30)  NULL, [Mobile] vARCHAR(30)  NULL, [HostID] vARCHAR(19)  NULL)";
            // version holds a single integer row, written right after the table is created.
            string sqlCreateVersion = "CREATE TABLE version (licdbver INTEGER NOT NULL)";

            // sqlite_master lists every table in the file by name.
            mDB3Command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
            try
            {
                IDataReader dr = mDB3Command.ExecuteReader();
                while (dr.Read())
                {
                    // Table names are matched exactly, and any other table in the file is ignored.
                    switch (dr.GetString(0))
                    {
                        case "licenses":
                            lNewLice = false;
                            break;
                        case "adresses":
                            lNewAdr = false;
                            break;
                        case "contacts":
                            lNewCon = false;
                            break;
                        case "version":
                            lNewVersion = false;
                            break;
                    }
                }
                dr.Close();
            }
            catch
            {
                // If listing fails, every flag stays true, so all four creates are attempted.
                OnError("Failed to get tables from db, trying to create tables");
            }

            bool lRet = true;
            if (lNewLice == true)
            {
                mDB3Command.CommandText = sqlCreateLic;
                try
                {
                    if (mDB3Command.ExecuteNonQuery() > 0)
                    {
                        lRet = false;
                    }
                }
                catch
                {
                    OnError("Failed to create table licenses");
                }
            }
            if (lNewAdr == true)
            {
                mDB3Command.CommandText = sqlCreateAdr;
                try
                {
                    if (mDB3Command.ExecuteNonQuery() > 0)
                    {
                        lRet = false;
                    }
                }
                catch
                {
                    OnError("Failes to create table adresses");
                }
            }
            if (lNewCon == true)
            {
                mDB3Command.CommandText = sqlCreateCon;
                try
                {
                    if (mDB3Command.ExecuteNonQuery() > 0)
                    {
                        lRet = false;
                    }
                }
                catch
                {
                    OnError("Failed to create table contacts");
                }
            }
            if (lNewVersion == true)
            {
                mDB3Command.CommandText = sqlCreateVersion;
                try
                {
                    if (mDB3Command.ExecuteNonQuery() > 0)
                    {
                        lRet = false;
                    }
                }
                catch
                {
                    OnError("Failed to create table version");
                }
                // The version row is inserted only when its table was just created, so an existing
                // version table keeps its stored value. This insert sits outside the try, so a
                // failure here throws out of the method.
                mDB3Command.CommandText = "INSERT INTO version (licdbver) VALUES (" + mDbVersion + ")";
                mDB3Command.ExecuteNonQuery();
            }
            return lRet;
        }

        /// <summary>
        /// Fills Address, Contact and License from rows whose HostID contains the host id. A
        /// missing address or contact row resets that holder to empty text with id "0", so a
        /// following save inserts a new row. Returns false only when a query cannot be run.
        /// </summary>
        public bool LoadData()
        {
            // LIMIT 1 takes the first matching row; any further address rows for the same host are
            // not loaded.
            mDB3Command.CommandText = "SELECT * FROM adresses WHERE HostID like @HostIdPattern LIMIT 1";
            mDB3Command.Parameters.Clear();
            mDB3Command.Parameters.AddWithValue("@HostIdPattern", "%" + mHostId + "%");
            IDataReader dr;
            try
            {
                dr = mDB3Command.ExecuteReader();
            }
            catch
            {
                OnError("Failed to get adresses from database");
                return false;
            }
            if (!dr.Read())
            {
                // Id "0" and DataValid false mark the address as not stored. SaveAddress will then
                // insert it rather than update it.
                mHAddress.id = "0";
                mHAddress.DataValid = false;
                mHAddress.City = "";
                mHAddress.Company = "";
                mHAddress.CityPcode = "";
                mHAddress.Country = "";
                mHAddress.Department = "";
                mHAddress.PBox = "";
                mHAddress.PBoxPcode = "";
                mHAddress.State = "";
                mHAddress.Street = "";
                mHAddress.JobFunction = "";
                mHAddress.Web = "";
                mHAddress.HostId = "";
            }
            else
            {
                // Column 0 is the id, read as a 16-bit integer and kept as text, e.g. 7 becomes
                // "7".
                mHAddress.id = dr.GetInt16(0).ToString();
                // Only the exact text "Y" counts as valid; "N", "y" or anything else gives false.
                if (dr.GetString(1) == "Y")
                    mHAddress.DataValid = true;
                else
                    mHAddress.DataValid = false;
                // Columns 2 to 13 follow the CREATE TABLE order of adresses: City, Company,
                // CityPcode, Country, Department, PBox, PBoxPcode, State, Street, JobFunction,
                // Web, HostID.
                mHAddress.City = dr.GetString(2);
                mHAddress.Company = dr.GetString(3);
                mHAddress.CityPcode = dr.GetString(4);
                mHAddress.Country = dr.GetString(5);
                mHAddress.Department = dr.GetString(6);
                mHAddress.PBox = dr.GetString(7);
                mHAddress.PBoxPcode = dr.GetString(8);
                mHAddress.State = dr.GetString(9);
                mHAddress.Street = dr.GetString(10);
                mHAddress.JobFunction = dr.GetString(11);
                mHAddress.Web = dr.GetString(12);
                mHAddress.HostId = dr.GetString(13);
            }
            dr.Close();

            // The contact is fetched the same way as the address: the first row whose HostID
            // contains the host id.
            mDB3Command.CommandText = "SELECT * FROM contacts WHERE HostID like @HostIdPattern LIMIT 1";
            mDB3Command.Parameters.Clear();
            mDB3Command.Parameters.AddWithValue("@HostIdPattern", "%" + mHostId + "%");
            try
            {
                dr = mDB3Command.ExecuteReader();
            }
            catch
            {
                OnError("Failed to get contacts from database");
                return false;
            }
            if (!dr.Read())
            {
                // Same empty state as for the address, so SaveContact will insert a new contacts
                // row.
                mHContact.id = "0";
                mHContact.DataValid = false;
                mHContact.CustomerNo = "";
                mHContact.Salutation = "";
                mHContact.FirstName = "";
                mHContact.SecondName = "";
                mHContact.LastName = "";
                mHContact.Mail = "";
                mHContact.WorkPhone = "";
                mHContact.Fax = "";
                mHContact.Pager = "";
                mHContact.Mobile = "";
                mHContact.HostId = "";
            }
            else
            {
                // Columns 1 to 12 follow the contacts table order, from DataValid through HostID.
                mHContact.id = dr.GetInt16(0).ToString();
                if (dr.GetString(1) == "Y")
                    mHContact.DataValid = true;
                else
                    mHContact.DataValid = false;
                mHContact.CustomerNo = dr.GetString(2);
                mHContact.Salutation = dr.GetString(3);
                mHContact.FirstName = dr.GetString(4);
                mHContact.SecondName = dr.GetString(5);
                mHContact.LastName = dr.GetString(6);
                mHContact.Mail = dr.GetString(7);
                mHContact.WorkPhone = dr.GetString(8);
                mHContact.Fax = dr.GetString(9);
                mHContact.Pager = dr.GetString(10);
                mHContact.Mobile = dr.GetString(11);
                mHContact.HostId = dr.GetString(12);
            }
            dr.Close();

            // There is no LIMIT here, so every license whose HostID contains the host id is
            // loaded, in the order SQLite returns them.
            mDB3Command.CommandText = "SELECT * FROM licenses WHERE HostID like @HostIdPattern";
            mDB3Command.Parameters.Clear();
            mDB3Command.Parameters.AddWithValue("@HostIdPattern", "%" + mHostId + "%");
            try
            {
                dr = mDB3Command.ExecuteReader();
            }
            catch
            {
                OnError("Failed to get licenses from database");
                return false;
            }
            // A new list is made on each load, so rows from an earlier load are dropped rather
            // than duplicated.
            mHLicense = new List<Lic>();
            while (dr.Read())
            {
                Lic tmpLic = new Lic();
                tmpLic.id = dr.GetInt16(0).ToString();
                if (dr.GetString(1) == "Y")
                    tmpLic.DataValid = true;
                else
                    tmpLic.DataValid = false;
                tmpLic.License = dr.GetString(2);
                // The state column holds the enum's integer value, as SaveLicense writes
                // (int)LicenceState. Only 0 to 4 are mapped; any other number leaves the new Lic at
                // its default of None.
                Int16 tmpState = dr.GetInt16(3);
                switch (tmpState)
                {
                    case 0:
                        tmpLic.LicenceState = ELicenseState.None;
                        break;
                    case 1:
                        tmpLic.LicenceState = ELicenseState.Pending;
                        break;
                    case 2:
                        tmpLic.LicenceState = ELicenseState.Licensed;
                        break;
                    case 3:
                        tmpLic.LicenceState = ELicenseState.Invalid;
                        break;
                    case 4:
                        tmpLic.LicenceState = ELicenseState.Fault;
                        break;
                }
                // Request state 0 maps to None and 1 to Requested. Any other value leaves the
                // default of None.
                tmpState = dr.GetInt16(4);
                switch (tmpState)
                {
                    case 0:
                        tmpLic.RequestState = ERequestState.None;
                        break;
                    case 1:
                        tmpLic.RequestState = ERequestState.Requested;
                        break;
                }
                // The text column holds the digits of the long bound by SaveLicense, e.g. "1500"
                // parses to 1500.
                tmpLic.RequestTimestamp = Int64.Parse(dr.GetString(5));
                tmpLic.HostId = dr.GetString(6);
                // Link ids come back as text, e.g. 3 becomes "3", which matches how SaveLicense
                // binds them.
                tmpLic.contact = dr.GetInt16(7).ToString();
                tmpLic.adress = dr.GetInt16(8).ToString();
                tmpLic.Application = dr.GetInt16(9);
                mHLicense.Add(tmpLic);
            }
            dr.Close();
            return true;
        }
        /// <summary>
        /// Writes mHAddress to adresses, inserting when its id is "0" and otherwise updating the
        /// row with that id. After an insert it reads the new id back, so the next save updates
        /// instead of inserting again.
        /// </summary>
        public bool SaveAddress()
        {
            string sSqlSt;
            string lDataValid;
            if (mHAddress.DataValid)
                lDataValid = "Y";
            else
                lDataValid = "N";
            // The same test is repeated after the write, to decide whether the new id has to be
            // fetched.
            if (mHAddress.id == "0")
            {
                sSqlSt = "INSERT INTO adresses (DataValid,City,Company,CityPcode,Country,Department,PBox,PBoxPcode,State,Street,JobFunction,Web,HostID) VALUES ("
                    + "@DataValid,@City,@Company,@CityPcode,@Country,@Department,@PBox,@PBoxPcode,@State,@Street,@JobFunction,@Web,@HostId"
                    + ")";
            }
            else
            {
                sSqlSt = "UPDATE adresses SET ";
                sSqlSt = sSqlSt
                    + "DataValid=@DataValid"
                    + ",City=@City"
                    + ",Company=@Company"
                    + ",CityPcode=@CityPcode"
                    + ",Country=@Country"
                    + ",Department=@Department"
                    + ",PBox=@PBox"
                    + ",PBoxPcode=@PBoxPcode"
                    + ",State=@State"
                    + ",Street=@Street"
                    + ",JobFunction=@JobFunction"
                    + ",Web=@Web"
                    + ",HostID=@HostId"
                    + " WHERE id = @Id";
            }
            mDB3Command.CommandText = sSqlSt;
            mDB3Command.Parameters.Clear();
            // DataValid is stored as "Y" or "N", the values LoadData compares against.
            mDB3Command.Parameters.AddWithValue("@DataValid", lDataValid);
            mDB3Command.Parameters.AddWithValue("@City", mHAddress.City);
            mDB3Command.Parameters.AddWithValue("@Company", mHAddress.Company);
            mDB3Command.Parameters.AddWithValue("@CityPcode", mHAddress.CityPcode);
            mDB3Command.Parameters.AddWithValue("@Country", mHAddress.Country);
            mDB3Command.Parameters.AddWithValue("@Department", mHAddress.Department);
            mDB3Command.Parameters.AddWithValue("@PBox", mHAddress.PBox);
            mDB3Command.Parameters.AddWithValue("@PBoxPcode", mHAddress.PBoxPcode);
            mDB3Command.Parameters.AddWithValue("@State", mHAddress.State);
            mDB3Command.Parameters.AddWithValue("@Street", mHAddress.Street);
            mDB3Command.Parameters.AddWithValue("@JobFunction", mHAddress.JobFunction);
            mDB3Command.Parameters.AddWithValue("@Web", mHAddress.Web);
            mDB3Command.Parameters.AddWithValue("@HostId", mHAddress.HostId);
            // @Id is bound for both statements, although the insert text does not use it.
            mDB3Command.Parameters.AddWithValue("@Id", mHAddress.id);
            try
            {
                mDB3Command.ExecuteNonQuery();
            }
            catch
            {
                OnError("Failed to save address with: " + sSqlSt);
                return false;
            }
            if (mHAddress.id == "0")
            {
                // The id is found by matching the address's own HostId, not mHostId. With LIMIT 1
                // and no ordering, the first matching row is taken, which is the new row only when
                // the host has no other address row.
                mDB3Command.CommandText = "SELECT id FROM adresses WHERE HostID like @HostIdPattern LIMIT 1";
                mDB3Command.Parameters.Clear();
                mDB3Command.Parameters.AddWithValue("@HostIdPattern", "%" + mHAddress.HostId + "%");
                IDataReader dr=mDB3Command.ExecuteReader();
                if (!dr.Read())
                {
                    // With no match, the id stays "0" and false is returned.
                    return false;
                }
                mHAddress.id = dr.GetInt16(0).ToString();
                dr.Close();
            }
            return true;
        }
        /// <summary>
        /// Writes mHContact to contacts with the same insert-or-update rule and id read-back as
        /// SaveAddress.
        /// </summary>
        public bool SaveContact()
        {
            string sSqlSt;
            string lDataValid;
            if(mHContact.DataValid)
                lDataValid="Y";
            else
                lDataValid="N";
            // An id of "0" selects the insert; any other id selects an update of that row.
            if (mHContact.id == "0")
            {
                sSqlSt = "INSERT INTO contacts  ";
                sSqlSt = sSqlSt
                    + "(DataValid,CustomerNo,Salutation,FirstName,SecondName,LastName,Mail,WorkPhone,Fax,Pager,Mobile,HostID) VALUES ("
                    + "@DataValid,@CustomerNo,@Salutation,@FirstName,@SecondName,@LastName,@Mail,@WorkPhone,@Fax,@Pager,@Mobile,@HostId"
                    + ")";
            }
            else
            {
                sSqlSt = "UPDATE contacts SET ";
                sSqlSt = sSqlSt
                    + "DataValid=@DataValid"
                    + ",CustomerNo=@CustomerNo"
                    + ",Salutation=@Salutation"
                    + ",FirstName=@FirstName"
                    + ",SecondName=@SecondName"
                    + ",LastName=@LastName"
                    + ",Mail=@Mail"
                    + ",WorkPhone=@WorkPhone"
                    + ",Fax=@Fax"
                    + ",Pager=@Pager"
                    + ",Mobile=@Mobile"
                    + ",HostID=@HostId"
                    + " WHERE id = @Id";
            }
            mDB3Command.CommandText = sSqlSt;
            mDB3Command.Parameters.Clear();
            mDB3Command.Parameters.AddWithValue("@DataValid", lDataValid);
            mDB3Command.Parameters.AddWithValue("@CustomerNo", mHContact.CustomerNo);
            mDB3Command.Parameters.AddWithValue("@Salutation", mHContact.Salutation);
            mDB3Command.Parameters.AddWithValue("@FirstName", mHContact.FirstName);
            mDB3Command.Parameters.AddWithValue("@SecondName", mHContact.SecondName);
            mDB3Command.Parameters.AddWithValue("@LastName", mHContact.LastName);
            mDB3Command.Parameters.AddWithValue("@Mail", mHContact.Mail);
            mDB3Command.Parameters.AddWithValue("@WorkPhone", mHContact.WorkPhone);
            mDB3Command.Parameters.AddWithValue("@Fax", mHContact.Fax);
            mDB3Command.Parameters.AddWithValue("@Pager", mHContact.Pager);
            mDB3Command.Parameters.AddWithValue("@Mobile", mHContact.Mobile);
            mDB3Command.Parameters.AddWithValue("@HostId", mHContact.HostId);
            // @Id is bound for both statements, although only the update uses it.
            mDB3Command.Parameters.AddWithValue("@Id", mHContact.id);
            try
            {
                mDB3Command.ExecuteNonQuery();
            }
            catch
            {
                OnError("Failed to save contacts with: " + sSqlSt);
                return false;
            }
            // After an insert, the id is read back by matching the contact's own HostId and taking
            // the first row. With no match, the id stays "0" and false is returned.
            if (mHContact.id == "0")
            {
                mDB3Command.CommandText = "SELECT id FROM contacts WHERE HostID like @HostIdPattern LIMIT 1";
                mDB3Command.Parameters.Clear();
                mDB3Command.Parameters.AddWithValue("@HostIdPattern", "%" + mHContact.HostId + "%");
                IDataReader dr=mDB3Command.ExecuteReader();
                if (!dr.Read())
                {
                    return false;
                }
                mHContact.id = dr.GetInt16(0).ToString();
                dr.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes one license, inserting when lic.id is "0" and updating otherwise. HostID is
        /// always taken from mHostId, whatever lic.HostId holds. A new license gets its id read
        /// back and is appended to the license list; an update leaves the list as it is.
        /// </summary>
        public bool SaveLicense(Lic lic)
        {
            string sSqlSt;
            string lDataValid;
            if(lic.DataValid)
                lDataValid="Y";
            else
                lDataValid="N";
            // The id of the passed object alone decides between insert and update; the list is not
            // consulted.
            if (lic.id == "0")
            {
                sSqlSt = "INSERT INTO licenses (";
                sSqlSt = sSqlSt
                    + "DataValid,license,LicenseState,RequestState,RequestTimestamp,HostID,Contact,Address,Application) VALUES ("
                    + "@DataValid,@License,@LicenseState,@RequestState,@RequestTimestamp,@HostId,@Contact,@Address,@Application"
                    + ")";

            }
            else
            {
                sSqlSt = "UPDATE licenses SET ";
                sSqlSt = sSqlSt
                    + "DataValid=@DataValid"
                    + ",license=@License"
                    + ",LicenseState=@LicenseState"
                    + ",RequestState=@RequestState"
                    + ",RequestTimestamp=@RequestTimestamp"
                    + ",HostID=@HostId"
                    + ",Contact=@Contact"
                    + ",Address=@Address"
                    + ",Application=@Application"
                    + " WHERE id = @Id";
            }
            mDB3Command.CommandText = sSqlSt;
            mDB3Command.Parameters.Clear();
            mDB3Command.Parameters.AddWithValue("@DataValid", lDataValid);
            mDB3Command.Parameters.AddWithValue("@License", lic.License);
            // Enum members are cast to their integer values, e.g. Licensed is stored as 2 and
            // Requested as 1. LoadData maps them back with its switches.
            mDB3Command.Parameters.AddWithValue("@LicenseState", (int)lic.LicenceState);
            mDB3Command.Parameters.AddWithValue("@RequestState", (int)lic.RequestState);
            // The long is bound into the text RequestTimestamp column, where LoadData reads it
            // back as text and parses it.
            mDB3Command.Parameters.AddWithValue("@RequestTimestamp", lic.RequestTimestamp);
            mDB3Command.Parameters.AddWithValue("@HostId", mHostId);
            // contact and adress are strings bound to the integer Contact and Address columns.
            mDB3Command.Parameters.AddWithValue("@Contact", lic.contact);
            mDB3Command.Parameters.AddWithValue("@Address", lic.adress);
            mDB3Command.Parameters.AddWithValue("@Application", lic.Application);
            mDB3Command.Parameters.AddWithValue("@Id", lic.id);
            try
            {
                mDB3Command.ExecuteNonQuery();
            }
            catch
            {
                OnError("Failed to save license with: " + sSqlSt);
                return false;
            }
            if (lic.id == "0")
            {
                // A new row's id is found by a LIKE match on the license text. The row just
                // inserted matches itself and has the highest id, so the newest match is taken.
                mDB3Command.CommandText = "SELECT id FROM licenses WHERE license like @LicensePattern ORDER BY id DESC LIMIT 1";
                mDB3Command.Parameters.Clear();
                mDB3Command.Parameters.AddWithValue("@LicensePattern", "%" + lic.License + "%");
                IDataReader dr = mDB3Command.ExecuteReader();
                // With no match, the license keeps id "0", is not added to the list, and false is
                // returned.
                if (!dr.Read())
                {
                    return false;
                }
                lic.id = dr.GetInt16(0).ToString();
                // Only inserted licenses are appended here. The same Lic object is both saved and
                // listed, so later changes to it show up through License.
                mHLicense.Add(lic);
                dr.Close();
            }
            return true;
        }

        #endregion
    }
}
