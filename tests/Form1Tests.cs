/*
 * Drives Form1 end to end through its controls against a throwaway database and letters folder
 * that each test builds under the temp directory. The constructor points both environment
 * variables at that folder and writes small tab-separated tables and empty letter files. Each test
 * then shows the form, selects providers, sets the two check boxes, clicks Go, pumps Windows
 * messages until the run ends, and reads the table files and letter files back. Tests run one at a
 * time because the environment variables are shared by the whole process, and Dispose closes the
 * form and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using APS.Objects;
using APS.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SplitProvider2.Tests
{
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own unique folder.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Letters sit under a folder named by the current culture's first month name, so the
        /// expected paths are built from this value.
        /// </summary>
        private readonly string _month = DateTimeFormatInfo.CurrentInfo.MonthNames[0];
        private Form1 _form;

        private string DatabasePath { get { return Path.Combine(_root, "database"); } }
        private string LettersPath { get { return Path.Combine(_root, "letters"); } }

        public Form1Tests()
        {
            Directory.CreateDirectory(DatabasePath);
            Environment.SetEnvironmentVariable("APS_DATABASE_PATH", DatabasePath);
            Environment.SetEnvironmentVariable("APS_LETTERS_PATH", LettersPath);

            // Providers are stored out of id order (3, 1, 2) so a test can tell that the list
            // sorts them by id.
            WriteTable("PROVIDER.DB", "PROVIDERID\tNAME", "3\tDr Clarke", "1\tDr Adams", "2\tDr Brown");
            // A blank value is NULL: patient 13 and appointment 22 have no provider.
            WriteTable("PATIENT.DB", "PATIENTID\tPROVIDER INDEX", "10\t1", "11\t2", "12\t3", "13\t");
            WriteTable("APPOINT.DB", "APPOINTID\tPROVIDERINDEX", "20\t1", "21\t3", "22\t", "23\t2");
            // A table without any provider field, which every run is expected to leave unchanged.
            WriteTable("NOPROV.DB", "CODE\tTEXT", "A\tkept as it is");
            // The first record's path starts with a backslash although its file does not; the
            // RemoveLetters tests still expect that file to survive.
            WriteTable("LETTERS.DB", "FILENAME\tPROVIDERID", "\\" + _month + "/A1.DOC\t1", _month + "/B1.DOC\t2", "REVIEWS/A2.DOCX\t1");

            // The folder also holds letters no record names (the OLD files and LETTERDATA.DOC) and
            // one at the folder root.
            foreach (string letter in new[] { _month + "/A1.DOC", _month + "/B1.DOC", _month + "/OLD.DOC", _month + "/LETTERDATA.DOC", "REVIEWS/A2.DOCX", "REVIEWS/OLD.DOCX", "ROOT.DOC" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(LettersPath, letter)));
                File.WriteAllText(Path.Combine(LettersPath, letter), string.Empty);
            }
        }

        public void Dispose()
        {
            if (_form != null)
                _form.Dispose();
            Directory.Delete(_root, true);
        }

        private void WriteTable(string name, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(DatabasePath, name), lines);
        }

        /// <summary>Values of one field, in record order.</summary>
        private string[] Column(string table, string field)
        {
            string[] lines = File.ReadAllLines(Path.Combine(DatabasePath, table));
            // The field must exist: a missing one gives index -1, and the lookup below throws.
            int index = Array.IndexOf(lines[0].Split('\t'), field);
            return lines.Skip(1).Select(line => line.Split('\t')[index]).ToArray();
        }

        private string[] Letters()
        {
            // Each path is cut to the part after the letters folder and its separator.
            return Directory.GetFiles(LettersPath, "*", SearchOption.AllDirectories)
                .Select(path => path.Substring(LettersPath.Length + 1)).ToArray();
        }

        private T Find<T>(string name) where T : Control
        {
            return (T)_form.Controls[name];
        }

        private ListBox List { get { return Find<ListBox>("lstProvs"); } }

        private void ShowForm()
        {
            // Work posted through the current synchronization context then runs on this thread
            // whenever PumpUntil calls Application.DoEvents.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            _form = new Form1();
            _form.Show();
        }

        private void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Handles pending messages every 10 ms until the condition holds, and fails the test
            // after 30 seconds.
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Selects exactly the list items whose provider Id is in providerIds; with none given,
        /// nothing is selected.
        /// </summary>
        private void StartGo(bool sequentialIds, bool removeLetters, params int[] providerIds)
        {
            ShowForm();
            List.ClearSelected();
            for (int i = 0; i < List.Items.Count; i++)
                List.SetSelected(i, providerIds.Contains(((Provider)List.Items[i]).Id));
            Find<CheckBox>("chkRecreateSequentialIds").Checked = sequentialIds;
            Find<CheckBox>("chkRemoveLetters").Checked = removeLetters;
            Find<Button>("btnGo").PerformClick();
        }

        private void Go(bool sequentialIds, bool removeLetters, params int[] providerIds)
        {
            StartGo(sequentialIds, removeLetters, providerIds);
            // The Go button becoming enabled again is taken as the end of the run.
            PumpUntil(() => Find<Button>("btnGo").Enabled);
        }

        private string[] Listed()
        {
            return List.Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        private string Log()
        {
            return Find<TextBox>("txtLog").Text;
        }

        [Fact]
        public void LoadListsTheProvidersInIdOrder()
        {
            ShowForm();

            Assert.Equal(new[] { "Dr Adams", "Dr Brown", "Dr Clarke" }, Listed());
        }

        [Fact]
        public void LoadWithoutADatabaseFolderRaisesOpenDatabaseException()
        {
            // The exception can escape ShowForm directly or arrive through
            // Application.ThreadException, so both routes are caught before the check.
            Environment.SetEnvironmentVariable("APS_DATABASE_PATH", Path.Combine(_root, "missing"));
            Exception raised = null;
            ThreadExceptionEventHandler handler = (sender, e) => raised = e.Exception;
            Application.ThreadException += handler;
            try
            {
                ShowForm();
            }
            catch (Exception e)
            {
                raised = e;
            }
            finally
            {
                Application.ThreadException -= handler;
            }

            Assert.IsType<OpenDatabaseException>(raised);
        }

        [Fact]
        public void GoKeepsTheSelectedProvidersRecordsButPatientsAndBlanks()
        {
            Go(false, false, 1, 2);

            Assert.Equal(new[] { "1", "2" }, Column("PROVIDER.DB", "PROVIDERID"));
            Assert.Equal(new[] { "20", "22", "23" }, Column("APPOINT.DB", "APPOINTID"));
            // Patient values are expected unchanged, including the 3 of the dropped provider.
            Assert.Equal(new[] { "1", "2", "3", "" }, Column("PATIENT.DB", "PROVIDER INDEX"));
            Assert.Equal(new[] { "kept as it is" }, Column("NOPROV.DB", "TEXT"));
            Assert.Equal(new[] { "Dr Adams", "Dr Brown" }, Listed());
            Assert.StartsWith("Finish ", Log().Split('\n').Last());
            // With removeLetters off, all seven letter files remain.
            Assert.Equal(7, Letters().Length);
        }

        [Fact]
        public void GoWithSequentialIdsRenumbersTheKeptProvidersEverywhere()
        {
            WriteTable("PROVIDER.DB", "PROVIDERID\tNAME", "3\tDr Clarke", "1\tDr Adams", "2\tDr Brown", "0\tDr Dean");

            // Dean (0), Adams (1) and Clarke (3) are kept and renumbered by old id to 1, 2 and 3.
            // The expected values show no chaining: Dean's 0 becomes 1 and is not then moved on to
            // 2.
            Go(true, false, 0, 1, 3);

            Assert.Equal(new[] { "3", "2", "1" }, Column("PROVIDER.DB", "PROVIDERID"));
            Assert.Equal(new[] { "2", "3", "" }, Column("APPOINT.DB", "PROVIDERINDEX"));
            // Here patient 11's provider 2, which was dropped, is expected to become blank, while
            // 1 becomes 2 and 3 stays 3.
            Assert.Equal(new[] { "2", "", "3", "" }, Column("PATIENT.DB", "PROVIDER INDEX"));
            Assert.Equal(new[] { "Dr Dean", "Dr Adams", "Dr Clarke" }, Listed());
            Assert.Equal(new[] { 1, 2, 3 }, List.Items.Cast<Provider>().Select(provider => provider.Id));
        }

        [Fact]
        public void GoLogsATableThatCannotBeOpenedAndEnablesTheInputsAgain()
        {
            // An empty file has no header line, so TableFile.Read returns null and opening the
            // table throws OpenTableException.
            WriteTable("EMPTY.DB");

            Go(false, false, 1);

            Assert.Contains("Error: APS.Utilities.OpenTableException", Log());
            Assert.True(List.Enabled && Find<CheckBox>("chkRecreateSequentialIds").Enabled && Find<CheckBox>("chkRemoveLetters").Enabled);
        }

        [Fact]
        public void CloseDuringARunCancelsItAndClosesWhenTheWorkerStops()
        {
            // Five extra tables make the run long enough for it to be cancelled partway through.
            for (int i = 0; i < 5; i++)
                WriteTable(string.Format("MORE{0}.DB", i), "PROVIDERID", "1", "3");

            StartGo(false, false, 1);
            Find<Button>("btnClose").PerformClick();
            PumpUntil(() => _form.IsDisposed || !_form.Visible);

            Assert.Equal(DialogResult.Cancel, _form.DialogResult);
            // Only these extra tables hold a line that is exactly "3". If any survives, the run
            // stopped before it cleared them all.
            Assert.Contains(Directory.GetFiles(DatabasePath, "*.DB"), path => File.ReadAllLines(path).Contains("3"));
        }

        [Fact]
        public void RemoveLettersDeletesTheLettersNoRemainingRecordNames()
        {
            Go(false, true, 1);

            // B1 is expected to go with provider 2, and both OLD files because no record names
            // them.
            Assert.Equivalent(new[] { "REVIEWS/A2.DOCX", "ROOT.DOC", _month + "/A1.DOC", _month + "/LETTERDATA.DOC" }, Letters(), true);
        }

        [Fact]
        public void RemoveLettersWithNoProviderSelectedChangesNoTable()
        {
            string[] providers = Column("LETTERS.DB", "PROVIDERID");

            // Even with no provider selected, letters that no record names are still expected to
            // be removed, while no table changes.
            Go(false, true);

            Assert.Equal(providers, Column("LETTERS.DB", "PROVIDERID"));
            Assert.Equal(new[] { "1", "3", "", "2" }, Column("APPOINT.DB", "PROVIDERINDEX"));
            Assert.Equivalent(new[] { "REVIEWS/A2.DOCX", "ROOT.DOC", _month + "/A1.DOC", _month + "/B1.DOC", _month + "/LETTERDATA.DOC" }, Letters(), true);
        }
    }
}
