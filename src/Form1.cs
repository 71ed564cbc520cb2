/*
 * Lets a user pick one or more providers and strips the data of all the others. A background
 * worker deletes rows from every .DB table in the database folder whose provider id field holds an
 * id outside the selection, can renumber the kept ids to 1..n, and can delete letter documents
 * that no letter record points to. The Go click packs the selection and checkbox states into a
 * WorkerData value, disables the inputs and starts the worker. Progress messages return through
 * ProgressChanged into the log and progress bar, and RunWorkerCompleted re-enables the inputs.
 * Close during a run sets CloseOnFinishWork and requests cancellation, so the form closes only
 * after the worker has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using APS.Utilities;
using APS.Objects;
using System.ComponentModel;
using System.IO;
using APS.Objects.ParadoxTables;
using APS.Objects.Tables;
using System.Globalization;

namespace SplitProvider2
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            txtLog.Multiline = true;

            UpdateProviderList();
        }

        /// <summary>
        /// Binds a fresh ProviderList to the list box while a database connection is open, throwing
        /// OpenDatabaseException if it cannot open; it is called again after a clean run so that
        /// the list shows what remains.
        /// </summary>
        private void UpdateProviderList()
        {
            using (DatabaseConnection databaseConnection = new DatabaseConnection())
            {
                if (!databaseConnection.IsOpen)
                    throw new OpenDatabaseException();

                ProviderList providerList = new ProviderList(false);

                lstProvs.DataSource = providerList;
                // MultiExtended lets Shift and Ctrl select several providers; the order of
                // SelectedItems becomes the order of the new ids when renumbering.
                lstProvs.SelectionMode = SelectionMode.MultiExtended;
            }
        }

        /// <summary>
        /// While the worker runs, closing is deferred: the flag makes RunWorkerCompleted close the
        /// form, and CancelAsync only sets CancellationPending, which DoWork checks after each
        /// table file.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (bgwGo.IsBusy)
            {
                CloseOnFinishWork = true;

                bgwGo.CancelAsync();
            }
            else
            {
                DialogResult = DialogResult.Cancel;

                Close();
            }
        }

        /// <summary>
        /// The flag puts a newline before every entry except the first, so the log box never starts
        /// with an empty line.
        /// </summary>
        private void Log(string str)
        {
            txtLog.AppendText((_logNewLinePrefix ? Environment.NewLine : string.Empty) + str);

            _logNewLinePrefix = true;
        }

        /// <summary>
        /// Read by RunWorkerCompleted to decide whether to close the form instead of logging the
        /// outcome.
        /// </summary>
        public bool CloseOnFinishWork = false;
        private bool _logNewLinePrefix = false;

        /// <summary>
        /// Snapshot of the user's choices handed to the worker, so DoWork never has to read
        /// controls from its background thread.
        /// </summary>
        private struct WorkerData
        {
            public IList<int> ProviderIds;
            public bool SequentialIds;
            public bool RemoveLetters;
        }

        /// <summary>
        /// Ignored while the worker is busy. The inputs are disabled before starting so the
        /// selection and options cannot change mid-run; RunWorkerCompleted enables them again.
        /// </summary>
        private void btnGo_Click(object sender, EventArgs e)
        {
            if (!bgwGo.IsBusy)
            {
                // Build userData from selected items
                WorkerData userData = new WorkerData()
                {
                    ProviderIds = lstProvs.SelectedItems.OfType<Provider>().Select(prov => prov.Id).ToList(),
                    SequentialIds = chkRecreateSequentialIds.Checked,
                    RemoveLetters = chkRemoveLetters.Checked
                };

                lstProvs.Enabled = false;

                chkRecreateSequentialIds.Enabled = false;
                chkRemoveLetters.Enabled = false;

                btnGo.Enabled = false;

                bgwGo.RunWorkerAsync(userData);
            }
        }

        /// <summary>
        /// Runs on the worker thread; any exception thrown here ends the run and reaches
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void bgwGo_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker == null)
                throw new ArgumentNullException("sender", "DoWork sender must be a BackgroundWorker.");

            if (!(e.Argument is WorkerData))
                throw new ArgumentException("e.Argument must be WorkerData", "e");

            WorkerData userData = (WorkerData)e.Argument;

            if (worker.WorkerReportsProgress) worker.ReportProgress(0, string.Format("Start {0}", DateTime.Now.ToLongTimeString()));

            // With no provider selected, the table phase is skipped entirely and no rows are
            // deleted; the letter phase still runs if it was chosen.
            if (userData.ProviderIds.Any())
            {
                // Comma-separated list used inside the NOT IN clauses; for example, ids 7 and 3
                // give "7,3".
                string providerList = string.Join(",", userData.ProviderIds);

                int currIndex = 1;
                // Maps new id to old id: the key selector ignores the id and takes the next
                // counter value, so selected ids 7 and 3 give {1:7, 2:3}.
                Dictionary<int, int> providerUpdates = userData.ProviderIds.ToDictionary(id => currIndex++);

                // Each old id is first set to the negative of its new id and only then to the new id,
                // so no update matches an id that an earlier one has just set. Selecting ids 2 and 1
                // gives {-1:2, -2:1} and then {1:-1, 2:-2}.
                List<KeyValuePair<int, int>> providerUpdateSteps = providerUpdates.Select(update => new KeyValuePair<int, int>(-update.Key, update.Value))
                    .Concat(providerUpdates.Select(update => new KeyValuePair<int, int>(update.Key, -update.Key))).ToList();

                // Add PATIENT.DB here because it's too difficult to track down its provider id references
                string[] providerIdFields = new string[] { "PROVIDER INDEX", "PROVIDERINDEX", "PROVIDERID" };
                string[] skipTables = new string[] { "PATIENT.DB" };

                using (DatabaseConnection databaseConnection = new DatabaseConnection())
                {
                    if (!databaseConnection.IsOpen)
                        throw new OpenDatabaseException();

                    // Remove provider references from all other tables

                    // Enumerate all DB files (these contain tables)
                    List<FileInfo> dbFiles = Directory.EnumerateFiles(Medilink.DatabasePath, "*.DB").Select(path => new FileInfo(path)).ToList();

                    int dbCount = dbFiles.Count;
                    int dbIndex = 1;

                    foreach (FileInfo dbFile in dbFiles)
                    {
                        // The table phase fills 0–100% on its own, or 0–50% when the letter phase
                        // follows. With 4 files and letters on, truncation gives 12, 25, 37 and
                        // 50. An empty folder skips the loop, so dbCount is never used as a zero
                        // divisor.
                        int percentProgress = (int)(((double)dbIndex++ / dbCount) * (userData.RemoveLetters ? 50.0 : 100.0));

                        if (worker.WorkerReportsProgress) worker.ReportProgress(percentProgress, dbFile.Name);

                        using (TableConnection tableConnection = new TableConnection(dbFile.Name))
                        {
                            if (!tableConnection.IsOpen)
                                throw new OpenTableException(tableConnection.TableName);

                            foreach (string providerIdField in providerIdFields)
                            {
                                // Every table not in skipTables loses all rows whose field holds
                                // an id outside the selection; this query runs once for each of
                                // the three field names.
                                if (skipTables.All(skipT => !skipT.Equals(dbFile.Name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    // Delete records that don't reference our selected provider
                                    string sqlDelete = string.Format("DELETE FROM '{0}' T WHERE T.'{1}' NOT IN ({2})", tableConnection.TableName, providerIdField, providerList);

                                    tableConnection.StartQuery(sqlDelete);
                                    tableConnection.EndQuery();
                                }
                                else if (userData.SequentialIds)
                                {
                                    // Kept records of other providers lose their provider id first,
                                    // or renumbering would give them to a selected provider.
                                    string sqlClear = string.Format("UPDATE '{0}' T SET T.'{1}' = NULL WHERE T.'{1}' NOT IN ({2})", tableConnection.TableName, providerIdField, providerList);

                                    tableConnection.StartQuery(sqlClear);
                                    tableConnection.EndQuery();
                                }

                                if (userData.SequentialIds)
                                {
                                    // Each step writes Key into the rows whose field equals Value;
                                    // the list holds every negative step before any positive one,
                                    // so the steps must run in list order.
                                    foreach (KeyValuePair<int, int> providerUpdate in providerUpdateSteps)
                                    {
                                        // sequence remaining ids
                                        string sqlUpdate = string.Format("UPDATE '{0}' T SET T.'{1}' = {2} WHERE T.'{3}' = {4}",
                                            tableConnection.TableName, providerIdField, providerUpdate.Key, providerIdField, providerUpdate.Value);

                                        tableConnection.StartQuery(sqlUpdate);
                                        tableConnection.EndQuery();
                                    }
                                }
                            }
                        }

                        // Cancellation is checked only between table files. The break leaves only
                        // this loop, so the letter phase below still runs if it was chosen, and
                        // e.Cancel is set at the end.
                        if (worker.CancellationPending)
                        {
                            break;
                        }
                    }
                }
            }

            if (userData.RemoveLetters)
            {
                // Remove unassociated letters

                // Grab letter list up here so we don't keep accessing it
                IList<LetterData> serverLetterTable = CachedIRowTable<LetterTable, LetterData>.Instance.ToList(null, true);

                string serverLetterPath = Medilink.LettersPath;

                // Create the stupidest hash set for retaining associated files
                HashSet<string> serverLetterAssociatedList = new HashSet<string>();

                // Build associated list
                foreach (LetterData letter in serverLetterTable)
                {
                    string filePath = letter.Filename;

                    // Strips off leading backslash if it exists
                    // Keep in mind visit letters are likely monthly subfolders
                    if (filePath.Length > 1 && filePath.StartsWith("\\"))
                        filePath = filePath.Substring(1);

                    // Create full path and store to hash
                    string fullPath = Path.Combine(serverLetterPath, filePath).ToUpper();

                    // Path.Combine would return filePath alone if it still began with a backslash,
                    // which is why the backslash is stripped above. Upper-casing matches the
                    // upper-cased file names that are tested later.
                    serverLetterAssociatedList.Add(fullPath);
                }

                // Keeping track of folders to scan
                List<string> serverLetterFolderList = new List<string>();

                // Questionable monthly data
                if (DateTimeFormatInfo.CurrentInfo != null)
                    serverLetterFolderList.AddRange(DateTimeFormatInfo.CurrentInfo.MonthNames.Where(month => !string.IsNullOrEmpty(month)));

                // Random review folder
                serverLetterFolderList.Add("REVIEWS");

                // Only the current culture's non-empty month names and REVIEWS are scanned as
                // folders, and each is searched at its top level only.
                int letterFolderCount = serverLetterFolderList.Count;
                int letterFolderIndex = 0;

                foreach (string serverLetterFolderName in serverLetterFolderList)
                {
                    // The letter phase covers 50–99%. Because the index starts at 0, with 13
                    // folders the first reports 50 and the second 53; the final 100 comes from the
                    // finish report.
                    int percentProgress = (int)(((double)letterFolderIndex++ / letterFolderCount) * 50.0 + 50.0);

                    if (worker.WorkerReportsProgress) worker.ReportProgress(percentProgress, string.Format("Letters {0}", serverLetterFolderName));

                    DirectoryInfo serverLetterFolder = new DirectoryInfo(Path.Combine(serverLetterPath, serverLetterFolderName));

                    if (!serverLetterFolder.Exists)
                        continue;

                    // The *.DOC* pattern matches .DOC and .DOCX files alike. Files ending in
                    // DATA.DOC are always kept, and every other file is deleted unless a letter
                    // record yields that exact path.
                    foreach (FileInfo serverLetterFile in serverLetterFolder.GetFiles("*.DOC*"))
                    {
                        string fileName = serverLetterFile.FullName.ToUpper();

                        if (fileName.EndsWith("DATA.DOC", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (!serverLetterAssociatedList.Contains(fileName, StringComparer.OrdinalIgnoreCase))
                            serverLetterFile.Delete();
                    }
                }
            }

            if (worker.WorkerReportsProgress) worker.ReportProgress(100, string.Format("Finish {0}", DateTime.Now.ToLongTimeString()));

            // Copies the pending cancel request into the result so that RunWorkerCompleted sees
            // Cancelled.
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// Runs on the UI thread, so it may touch controls; every reported percentage stays within
        /// the bar's default 0–100 range.
        /// </summary>
        private void bgwGo_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pgbLog.Value = e.ProgressPercentage;

            if (e.UserState is string)
                Log(e.UserState as string);
        }

        /// <summary>
        /// DialogResult is OK only after a run that neither failed nor was cancelled. When a close
        /// was requested the form closes without logging; otherwise an error or cancel is logged,
        /// and only a clean run reloads the provider list.
        /// </summary>
        private void bgwGo_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DialogResult = (e.Cancelled || e.Error != null) ? DialogResult.Cancel : DialogResult.OK;

            if (CloseOnFinishWork)
                Close();
            else if (e.Error != null)
                Log(string.Format("Error: {0}", e.Error));
            else if (e.Cancelled)
                Log("Cancelled");
            else
                UpdateProviderList();

            lstProvs.Enabled = true;
            chkRecreateSequentialIds.Enabled = true;
            chkRemoveLetters.Enabled = true;
            btnGo.Enabled = true;
        }
    }
}
