using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace ValtaTix.Tests
{
    /// <summary>The store's rules, each on a data folder of its own.</summary>
    public class RtDataSqlTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets a fresh
        /// folder under the temp path, and no store files are shared between tests.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "rtdata-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Collects every message raised through OnError by any store a test opens, so the test can
        /// assert exactly which errors appeared, or that none did.
        /// </summary>
        private readonly List<string> mErrors = new List<string>();

        public void Dispose()
        {
            // Removes the folder and all its database files after each test.
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Hooks the error list before InitializeRt, so that messages raised during initialization
        /// are caught too, then requires both initialization and loading to succeed; one test may
        /// open several independent stores on the same folder.
        /// </summary>
        private RtDataSql Open(string pHostId)
        {
            RtDataSql rt = new RtDataSql();
            rt.OnError += mErrors.Add;
            Assert.True(rt.InitializeRt(pHostId, mDir));
            Assert.True(rt.LoadData());
            return rt;
        }

        [Fact]
        public void VersionOtherThanOneIsRefused()
        {
            // Builds by hand the database file at the path the store reads, holding only a version
            // table, so InitializeRt meets a stored version it must reject.
            Directory.CreateDirectory(mDir + "/data");
            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + mDir + "/data/licenses3.sdb"))
            {
                db.Open();
                SQLiteCommand cmd = db.CreateCommand();
                cmd.CommandText = "CREATE TABLE version (licdbver INTEGER NOT NULL)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO version (licdbver) VALUES (@Version)";
                // Stores 2, a value other than the accepted 1.
                cmd.Parameters.AddWithValue("@Version", 2);
                cmd.ExecuteNonQuery();
            }
            RtDataSql rt = new RtDataSql();
            rt.OnError += mErrors.Add;
            Assert.False(rt.InitializeRt("HOST1", mDir));
            // The refusal raises exactly one message and nothing else.
            Assert.Equal(new[] { "DB-Version mismatch" }, mErrors);
        }

        [Fact]
        public void EmptyStoreLoadsIdZeroAndEmptyFields()
        {
            RtDataSql rt = Open("HOST1");
            // With no saved rows, contact and address come back with id "0" and empty strings
            // rather than null, and the licence list is empty.
            Assert.Equal("0", rt.Contact.id);
            Assert.Equal("", rt.Contact.Mail);
            Assert.Equal("0", rt.Address.id);
            Assert.Equal("", rt.Address.Company);
            Assert.Empty(rt.License);
        }

        [Fact]
        public void ReopenedStoreKeepsItsRowsForItsHostOnly()
        {
            RtDataSql rt = Open("HOST1");
            rt.Contact.FirstName = "Anna";
            rt.Contact.HostId = "HOST1";
            Assert.True(rt.SaveContact());
            rt.Address.Company = "Lumo";
            rt.Address.HostId = "HOST1";
            Assert.True(rt.SaveAddress());
            // A second SaveAddress on the same object updates the existing row: the reopened store
            // shows the later company under the same id.
            rt.Address.Company = "Lumo Oy";
            Assert.True(rt.SaveAddress());
            RtDataSql.Lic lic = new RtDataSql.Lic();
            // An id of "0" marks a licence not yet stored; SaveLicense assigns the real id to the
            // object, which the last test relies on.
            lic.id = "0";
            lic.License = "ABCD-1234-EFGH-5678-IJKL-9012";
            lic.LicenceState = RtDataSql.ELicenseState.Pending;
            lic.RequestState = RtDataSql.ERequestState.Requested;
            // A value far beyond 32-bit range checks that the timestamp comes back from the
            // database whole.
            lic.RequestTimestamp = 639000000000000000;
            // Links the licence to the ids that the two earlier saves assigned.
            lic.contact = rt.Contact.id;
            lic.adress = rt.Address.id;
            lic.Application = 7;
            Assert.True(rt.SaveLicense(lic));

            // A second store opened on the same folder and host reads back everything the first
            // one wrote.
            RtDataSql again = Open("HOST1");
            Assert.Equal(rt.Contact.id, again.Contact.id);
            Assert.Equal("Anna", again.Contact.FirstName);
            Assert.Equal(rt.Address.id, again.Address.id);
            Assert.Equal("Lumo Oy", again.Address.Company);
            RtDataSql.Lic stored = Assert.Single(again.License);
            Assert.Equal(lic.License, stored.License);
            Assert.Equal(RtDataSql.ELicenseState.Pending, stored.LicenceState);
            Assert.Equal(RtDataSql.ERequestState.Requested, stored.RequestState);
            Assert.Equal(lic.RequestTimestamp, stored.RequestTimestamp);
            Assert.Equal(7, stored.Application);

            // The same folder opened for another host id shows none of HOST1's rows, so loading
            // filters by host.
            RtDataSql other = Open("HOST2");
            Assert.Equal("0", other.Contact.id);
            Assert.Empty(other.License);
            // The whole sequence of saves and loads raised no error.
            Assert.Empty(mErrors);
        }

        [Fact]
        public void LicenceWithAKeyStoredBeforeGetsARowOfItsOwnAndFaultIsKept()
        {
            RtDataSql rt = Open("HOST1");
            List<RtDataSql.Lic> saved = new List<RtDataSql.Lic>();
            // Saves the same key twice, first as Pending and then as Fault.
            foreach (RtDataSql.ELicenseState state in new[] { RtDataSql.ELicenseState.Pending, RtDataSql.ELicenseState.Fault })
            {
                RtDataSql.Lic lic = new RtDataSql.Lic();
                lic.id = "0";
                lic.License = "ABCD-1234-EFGH-5678-IJKL-9012";
                lic.LicenceState = state;
                lic.RequestTimestamp = 639000000000000000;
                lic.contact = "0";
                lic.adress = "0";
                Assert.True(rt.SaveLicense(lic));
                saved.Add(lic);
            }
            // The second save added a row instead of overwriting the first, so the two licences
            // carry different ids.
            Assert.NotEqual(saved[0].id, saved[1].id);

            RtDataSql again = Open("HOST1");
            Assert.Equal(2, again.License.Count);
            // Looking each licence up by its id shows that each kept its own state, so the Fault
            // licence did not replace the Pending one.
            Assert.Equal(RtDataSql.ELicenseState.Pending, again.License.Find(l => l.id == saved[0].id).LicenceState);
            Assert.Equal(RtDataSql.ELicenseState.Fault, again.License.Find(l => l.id == saved[1].id).LicenceState);
        }
    }
}
