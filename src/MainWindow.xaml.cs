/*
 * Main application window: it builds the menu bar in code once loading finishes, opens or creates
 * a universe file through the shared Universe2 object, and routes each menu action into Universe2
 * calls that write their output into the_text_window. Most actions follow the same order: disable
 * the entry-related menu items, show a child input window, parse its text on the confirm button,
 * close it, await the Universe2 operation, move the caret to the end of the text, and re-enable
 * the menu. Closing handlers on the child windows re-enable the menu as well, so closing one
 * through its title bar restores the menu. Prompt-driven operations set Utilities.key_control
 * while they run, so on_key_up hands each released Enter key to the command processor. License
 * state read at load time sets _isReadOnly, which the create, add, edit, delete and import
 * handlers check before doing anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace Garredex
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Processes the typed command line each time Enter is released while Utilities.key_control
        /// is set; see on_key_up.
        /// </summary>
        private Command_Processor CommandProcessor = new Command_Processor();
        /// <summary>
        /// The universe that every handler reads and writes. Opening or creating a file reuses this
        /// same instance, and defrag receives it by ref, so the reference can be replaced there.
        /// </summary>
        private Universe Universe2 = new Universe();
        /// <summary>
        /// Separate instance whose Defrag method is run against Universe2; no handler here opens a
        /// file into it.
        /// </summary>
        private Universe DefragUniverse = new Universe();
        /// <summary>
        /// Near-white background and near-black text, applied to the main text box and to each
        /// child window shown from this class so that they match.
        /// </summary>
        private SolidColorBrush backgroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(245, 245, 245));
        private SolidColorBrush foregroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 30, 30));
        /// <summary>
        /// Set at load when the license state is read-only, and cleared after a successful
        /// activation. The create-universe, add, edit, delete, delete-range, advanced-delete and
        /// import handlers test it first and show the reader dialog instead of proceeding.
        /// </summary>
        private bool _isReadOnly = false;
        /// <summary>
        /// Days of trial remaining, copied from the license status and passed to the trial notice;
        /// a successful activation resets it to zero.
        /// </summary>
        private int _daysLeft = 0;
        /// <summary>
        /// Latches after the first display, so the reader dialog appears at most once for the life
        /// of the window, however many gated actions are tried.
        /// </summary>
        private bool _readerModeDialogShown = false;
        /// <summary>
        /// Shown in place of the requested action when _isReadOnly is set; the calling handler
        /// returns right after it.
        /// </summary>
        private void ShowReaderModeDialog()
        {
            if (_readerModeDialogShown) return;
            _readerModeDialogShown = true;
            MessageBox.Show(
                "Your 14-day trial has ended. Lansabex continues as a free Reader " +
                "so your data remains accessible.\n\n" +
                "To unlock full editing and creation features, select " +
                "Help → Purchase License.",
                "Lansabex Reader Mode",
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
        /// <summary>
        /// Current form mode: 1 while adding through DataInputWindow1, 2 while editing, and 0 when
        /// neither. CreateEntry_Click passes it to Universe2.CreateEntry so that one save handler
        /// serves both cases, and QuitEntry_Click resets it.
        /// </summary>
        private short entryMode = 0;
        /// <summary>
        /// Entry form that is built one component at a time; its buttons add components to anEntry.
        /// It is created by addEntryClickFromForm.
        /// </summary>
        private dataComponentEntry dataEntryWindow;
        public DataInputWindow DataInputWindow1;
        public EditEntryNumberWindow EditEntryNumberWindow1;
        /// <summary>
        /// Entry loaded by the edit lookup in GotoEntryEdit_Click and handed back to
        /// Universe2.CreateEntry when the edited entry is saved.
        /// </summary>
        private Entry EntryToEdit;
        /// <summary>
        /// Position value returned by the edit lookup together with EntryToEdit; it is passed
        /// unchanged to CreateEntry when the edit is saved.
        /// </summary>
        long entryStatusAttributePosition = 0;
        /// <summary>
        /// One shared field for the single-number dialogs (go to, print, delete, explode, implode,
        /// flat-track and custom-track). Each opener replaces the reference with a new window, and
        /// the confirm and cancel handlers act on whichever window the field holds at that moment.
        /// </summary>
        private GeneralSingleInput GeneralSingleInput1;
        /// <summary>
        /// Shared in the same way by the get-range and delete-range dialogs.
        /// </summary>
        private GeneralDoubleInput GeneralDoubleInput1;
        /// <summary>
        /// Basic search window; its buttons call the Universe2 basic search and cancel methods.
        /// </summary>
        private BasicSearchWindow BasicSearchWindow1;
        /// <summary>
        /// Fast-find window. It is a second BasicSearchWindow with its own Find, Cancel and Close
        /// handlers, so the two searches keep separate state.
        /// </summary>
        private BasicSearchWindow BasicSearchWindow2;
        /// <summary>
        /// Each menu item is created once with the window. CreateMainMenu places the items under
        /// the top-level menus and attaches their handlers, and the enable and disable helpers
        /// toggle these same instances.
        /// </summary>
        private MenuItem openUniverse = new MenuItem();
        private MenuItem createUniverse = new MenuItem();
        private MenuItem quitProgram = new MenuItem();
        private MenuItem clearScreen = new MenuItem();
        private MenuItem addEntry = new MenuItem();
        private MenuItem gotoEntry = new MenuItem();
        private MenuItem getEntries = new MenuItem();
        private MenuItem printAnEntry = new MenuItem();
        private MenuItem searchEntries = new MenuItem();
        private MenuItem basicSearchEntries = new MenuItem();
        private MenuItem fastFindSearch = new MenuItem();
        private MenuItem printAllEntries = new MenuItem();
        private MenuItem printAllEntries2 = new MenuItem();
        private MenuItem printLast10ModifiedEntries = new MenuItem();
        private MenuItem printLastXEntries = new MenuItem();
        private MenuItem editEntry = new MenuItem();
        private MenuItem showDeletedEntries = new MenuItem();
        private MenuItem replaceEntry = new MenuItem();
        private MenuItem deleteEntry = new MenuItem();
        private MenuItem deleteEntryRange = new MenuItem();
        private MenuItem deleteEntryBySearch = new MenuItem();
        private MenuItem explodeEntry = new MenuItem();
        private MenuItem implodeEntry = new MenuItem();
        private MenuItem flatTrackEntry = new MenuItem();
        private MenuItem customTrackEntry = new MenuItem();
        private MenuItem importData = new MenuItem();
        private MenuItem exportData = new MenuItem();
        private MenuItem defragTheUniverse = new MenuItem();
        private MenuItem quitEntriesMenu = new MenuItem();
        private MenuItem saveHistory = new MenuItem();
        private MenuItem makeCopy = new MenuItem();
        private MenuItem autoIndicatorMode = new MenuItem();
        private MenuItem printAllConnections = new MenuItem();
        private MenuItem about = new MenuItem();
        private MenuItem Test_1 = new MenuItem();
        private MenuItem Test_2 = new MenuItem();
        private Test2 Test2_Instantiation;
        private MenuItem aboutLansabex = new MenuItem();
        private MenuItem purchaseLicense = new MenuItem();
        private MenuItem enterLicenseKey = new MenuItem();
        /// <summary>
        /// Working buffer for the form-based add path: it is cleared and numbered when the form
        /// opens, filled by the component buttons, and written out by DoneEnteringDataEventHandler.
        /// </summary>
        private Entry anEntry = new Entry();

        /// <summary>
        /// A failure during XAML loading or styling is shown in a message box instead of
        /// propagating out of the constructor.
        /// </summary>
        public MainWindow()
        {
            try
            {
                InitializeComponent();
                Title = "   Lansabex Emergent Information";
                the_text_window.FontSize = 14;
                // Styling for the history text area, which receives the output of every handler.
                the_text_window.FontFamily = new System.Windows.Media.FontFamily("Arial");
                the_text_window.Background = backgroundBrush;
                the_text_window.Foreground = foregroundBrush;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closes the open child windows together with the main window.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) { CloseChildWindows(); }

        /// <summary>
        /// Runs once as a routed event handler. It checks the license state, awaits the update
        /// check, and builds the menus only after that, so the menus created in code do not appear
        /// until the update check returns.
        /// </summary>
        private async void CreateMainMenuAtLoad(Object sender, RoutedEventArgs e)
        {
            var status = LicenseManager.GetStatus();
            // Trial shows the notice with the days left. ReadOnly only sets the flag, and the
            // reader dialog appears later, on the first gated action. Any other state leaves both
            // fields unchanged.
            if (status.State == AppState.Trial)
            {
                _daysLeft = status.DaysLeft;
                var notice = new TrialNoticeDialog(_daysLeft);
                notice.ShowDialog();
            }
            else if (status.State == AppState.ReadOnly)
            {
                _isReadOnly = true;
            }
            // The running version is sent to the update check; the result carries availability,
            // the latest version, release notes and a download link.
            var update = await LicenseManager.CheckForUpdateAsync(
                LicenseManager.GetCurrentVersion());
            if (update.UpdateAvailable)
            {
                var result = MessageBox.Show(
                    $"Version {update.LatestVersion} is available.\n\n" +
                    $"{update.ReleaseNotes}\n\n" +
                    $"Download now?",
                    "Update Available",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Information);
                // The download link is opened in the shell only when the user answers Yes and the
                // returned text is an absolute http or https URI; any other text is skipped
                // without a message.
                if (result == System.Windows.MessageBoxResult.Yes
                    && Uri.TryCreate(update.DownloadUrl, UriKind.Absolute, out Uri downloadUri)
                    && (downloadUri.Scheme == Uri.UriSchemeHttps || downloadUri.Scheme == Uri.UriSchemeHttp))
                    System.Diagnostics.Process.Start(
                        new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = downloadUri.AbsoluteUri,
                            UseShellExecute = true
                        });
            }
            // The menus are built last, after the license flags have been set.
            CreateMainMenu();
        }

        /// <summary>
        /// Adds the three universe items directly to the top-level menu bar and subscribes their
        /// click handlers; EraseUniverseMenu removes the same three items.
        /// </summary>
        private void CreateUniverseMenu()
        {
            TheMainMenu.Items.Add(openUniverse);
            openUniverse.Header = "_Open Universe";
            openUniverse.Click += openUniverseClick;
            ToolTip openUniverseToolTip = new ToolTip();
            openUniverse.ToolTip = openUniverseToolTip;
            openUniverseToolTip.Content = "Open an Existing Universe file.";
            
            TheMainMenu.Items.Add(createUniverse);
            createUniverse.Header = "_Create Universe";
            createUniverse.Click += createUniverseClick;
            ToolTip createUniverseToolTip = new ToolTip();
            createUniverse.ToolTip = createUniverseToolTip;
            createUniverseToolTip.Content = "Create a new Universe file.";
            
            TheMainMenu.Items.Add(quitProgram);
            quitProgram.Header = "_Quit";
            quitProgram.Click += quitUniverseClick;
            ToolTip quitProgramToolTip = new ToolTip();
            quitProgram.ToolTip = quitProgramToolTip;
            quitProgramToolTip.Content = "Exit this program.";
        }


        /// <summary>
        /// Opens an existing .daj file into Universe2, replacing any universe opened earlier, and
        /// starts a fresh HISTORY header in the cleared text window.
        /// </summary>
        private void openUniverseClick(object sender, RoutedEventArgs e)
        {

            // The timestamp is taken before the dialog opens, so the header shows when the command
            // began rather than when the file was picked.
            DateTime dt = DateTime.Now;
            CloseChildWindows();
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Universe Files (*.daj)|*.daj"; // Filter files by extension 
            if (dlg.ShowDialog() == true)
            {
                // The flag is shared with the create path. The first open of the session only sets
                // it; each later open closes the stream Universe2 already holds before the
                // instance is reused for the new file.
                if (Utilities.prior_universe_opened) Universe2.stream_close_free_up();
                else
                    Utilities.prior_universe_opened = true;
                the_text_window.Text = string.Empty;
                string universeFile = dlg.FileName;
                // The header uses month/day/year with 12-hour time and AM/PM, fixed to the
                // invariant culture so it does not change with the user's locale.
                the_text_window.AppendText("\n\nHISTORY  " + dt.ToString("M/d/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture) + "..........\n\n\n");
                // A negative return from Open means the file was rejected. The message is appended
                // and the method returns before the menu is enabled or the title is changed.
                if (Universe2.Open(universeFile, the_text_window) < 0) { the_text_window.AppendText("\n\nInvalid Universe.\n\n"); return; }
                EnableEntriesPartOfMenu();
                // The window title becomes the universe name that Universe2 reports after a
                // successful open.
                Title = Universe2.UniverseName;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Creates a new .daj file through Universe2 after an instruction box and a save dialog;
        /// cancelling either one leaves the current universe untouched.
        /// </summary>
        private void createUniverseClick(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            DateTime dt = DateTime.Now;
            CloseChildWindows();
            MessageBoxResult result = MessageBox.Show("Enter new Universe file name and path in the next dialog box.....", "Instructions", MessageBoxButton.OKCancel, MessageBoxImage.Information);
            if (result != MessageBoxResult.Cancel)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Universe Files (*.daj)|*.daj"; // Filter files by extension 
                if (dlg.ShowDialog() == true)
                {
                    // Same first-time flag handling as the open path.
                    if (Utilities.prior_universe_opened) Universe2.stream_close_free_up();
                    else
                        Utilities.prior_universe_opened = true;
                    string the_universe_file_path_name = dlg.FileName;
                    the_text_window.Text = string.Empty;
                    the_text_window.AppendText("\n\nHISTORY  " + dt.ToString("M/d/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture) + "..........\n\n\n");
                    Universe2.Create(0, the_universe_file_path_name);
                    EnableEntriesPartOfMenu();
                    Title = Universe2.UniverseName;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Child windows are closed first, then the whole application is shut down.
        /// </summary>
        private void quitUniverseClick(object sender, RoutedEventArgs e)
        {
            CloseChildWindows();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Closes each of these four child windows that has been created. The fields keep their
        /// references afterward, which is why the add and edit openers test IsLoaded as well as
        /// null.
        /// </summary>
        private void CloseChildWindows()
        {
            if (EditEntryNumberWindow1 != null) EditEntryNumberWindow1.Close();
            if (BasicSearchWindow1 != null) BasicSearchWindow1.Close();
            if (BasicSearchWindow2 != null) BasicSearchWindow2.Close();
            if (DataInputWindow1 != null) DataInputWindow1.Close();
        }

        /// <summary>
        /// Removes the three items that CreateUniverseMenu placed on the top-level menu bar.
        /// </summary>
        private void EraseUniverseMenu()
        {
            TheMainMenu.Items.Remove(openUniverse);
            TheMainMenu.Items.Remove(createUniverse);
            TheMainMenu.Items.Remove(quitProgram);
        }

        /// <summary>
        /// Enable and Disable toggle the same set of items so that a child dialog cannot start a
        /// second operation while one is open. Save History, Clear Screen and the two print-mode
        /// toggles appear only in the enable list; the auto indicator is enabled only while verbose
        /// is checked.
        /// </summary>
        private void EnableEntriesPartOfMenu()
        {
            openUniverse.IsEnabled = true;
            createUniverse.IsEnabled = true;
            clearScreen.IsEnabled = true;
            printAllConnections.IsEnabled = true;
            autoIndicatorMode.IsEnabled = printAllConnections.IsChecked == true;
            addEntry.IsEnabled = true;
            editEntry.IsEnabled = true;
            deleteEntry.IsEnabled = true;
            deleteEntryRange.IsEnabled = true;
            deleteEntryBySearch.IsEnabled = true;
            replaceEntry.IsEnabled = true;
            explodeEntry.IsEnabled = true;
            implodeEntry.IsEnabled = true;
            flatTrackEntry.IsEnabled = true;
            customTrackEntry.IsEnabled = true;
            gotoEntry.IsEnabled = true;
            getEntries.IsEnabled = true;
            basicSearchEntries.IsEnabled = true;
            searchEntries.IsEnabled = true;
            fastFindSearch.IsEnabled = true;
            printAllEntries.IsEnabled = true;
            printAllEntries2.IsEnabled = true;
            printLast10ModifiedEntries.IsEnabled = true;
            printLastXEntries.IsEnabled = true;
            importData.IsEnabled = true;
            exportData.IsEnabled = true;
            defragTheUniverse.IsEnabled = true;
            showDeletedEntries.IsEnabled = true;
            printAnEntry.IsEnabled = true;
            saveHistory.IsEnabled = true;
            makeCopy.IsEnabled = true;
        }

        /// <summary>
        /// Greys out the file, entry, search and utility items while a child window or a long
        /// operation is active. The Help items are not touched here, so the license and about
        /// actions stay available during any operation.
        /// </summary>
        private void DisableEntriesPartOfMenu()
        {
            openUniverse.IsEnabled = false;
            createUniverse.IsEnabled = false;
            addEntry.IsEnabled = false;
            editEntry.IsEnabled = false;
            deleteEntry.IsEnabled = false;
            deleteEntryRange.IsEnabled = false;
            deleteEntryBySearch.IsEnabled = false;
            replaceEntry.IsEnabled = false;
            explodeEntry.IsEnabled = false;
            implodeEntry.IsEnabled = false;
            flatTrackEntry.IsEnabled = false;
            customTrackEntry.IsEnabled = false;
            gotoEntry.IsEnabled = false;
            getEntries.IsEnabled = false;
            basicSearchEntries.IsEnabled = false;
            searchEntries.IsEnabled = false;
            fastFindSearch.IsEnabled = false;
            printAllEntries.IsEnabled = false;
            printAllEntries2.IsEnabled = false;
            printLast10ModifiedEntries.IsEnabled = false;
            printLastXEntries.IsEnabled = false;
            importData.IsEnabled = false;
            exportData.IsEnabled = false;
            defragTheUniverse.IsEnabled = false;
            showDeletedEntries.IsEnabled = false;
            printAnEntry.IsEnabled = false;
            makeCopy.IsEnabled = false;
        }

        /// <summary>
        /// Builds the Universe, Entries, Search, Utilities and Help menus in that order. Apart from
        /// Open, Create, Exit and the three Help items, every item starts disabled and is enabled
        /// only after a universe is opened or created.
        /// </summary>
        private void CreateMainMenu()
        {
            TheMainMenu.FontSize = 16;

            //Universe Menu
            MenuItem universeMenu = new MenuItem();
            // The underscore marks the next letter as the keyboard access key, so Alt+U opens this
            // menu.
            universeMenu.Header = "_Universe";
            TheMainMenu.Items.Add(universeMenu);
            
            universeMenu.Items.Add(openUniverse);
            openUniverse.Header = "_Open Universe";
            openUniverse.Click += openUniverseClick;
            ToolTip openUniverseToolTip = new ToolTip();
            openUniverse.ToolTip = openUniverseToolTip;
            openUniverseToolTip.Content = "Open an Existing Universe file.";
            
            universeMenu.Items.Add(createUniverse);
            createUniverse.Header = "_Create Universe";
            createUniverse.Click += createUniverseClick;
            ToolTip createUniverseToolTip = new ToolTip();
            createUniverse.ToolTip = createUniverseToolTip;
            createUniverseToolTip.Content = "Create a new Universe file.";
            
            universeMenu.Items.Add(clearScreen);
            clearScreen.Header = "_Clear Screen";
            clearScreen.Click += clearTheScreenClick;
            ToolTip clearScreenToolTip = new ToolTip();
            clearScreen.ToolTip = clearScreenToolTip;
            clearScreenToolTip.Content = "Clear the Screen.";
            clearScreen.IsEnabled = false;

            universeMenu.Items.Add(printAllConnections);
            printAllConnections.Header = "_Verbose";
            printAllConnections.Click += printAllConnectionsClick;
            ToolTip printAllConnectionsToolTip = new ToolTip();
            printAllConnections.ToolTip = printAllConnectionsToolTip;
            printAllConnectionsToolTip.Content = "Prints all the connections for every Entry that is printed.";
            // Verbose starts checked and Utilities.verbose is set to match, so printing is verbose
            // until the user unchecks it.
            printAllConnections.IsCheckable = true;
            printAllConnections.IsChecked = true;
            printAllConnections.IsEnabled = false;
            Utilities.verbose = true;
            
            universeMenu.Items.Add(autoIndicatorMode);
            autoIndicatorMode.Header = "_Auto Indicator";
            autoIndicatorMode.Click += autoIndicatorModeClick;
            ToolTip autoIndicatorModeToolTip = new ToolTip();
            autoIndicatorMode.ToolTip = autoIndicatorModeToolTip;
            autoIndicatorModeToolTip.Content = "Displays [Auto] in front of every automatically-made connection.";
            // Auto Indicator starts checked along with Verbose. After that,
            // EnableEntriesPartOfMenu and printAllConnectionsClick tie its enabled state to
            // Verbose.
            autoIndicatorMode.IsCheckable = true;
            autoIndicatorMode.IsChecked = true;
            autoIndicatorMode.IsEnabled = false;
            Utilities.auto_indicator = true;
            
            universeMenu.Items.Add(quitProgram);
            quitProgram.Header = "_Exit";
            quitProgram.Click += quitUniverseClick;
            ToolTip quitProgramToolTip = new ToolTip();
            quitProgram.ToolTip = quitProgramToolTip;
            quitProgramToolTip.Content = "Exit Lansabex.";

            //Entries Menu
            MenuItem entriesMenu = new MenuItem();
            entriesMenu.Header = "_Entries";
            TheMainMenu.Items.Add(entriesMenu);
            
            entriesMenu.Items.Add(addEntry);
            addEntry.Header = "_Add an Entry";
            addEntry.Click += addEntryForm;
            ToolTip addEntryToolTip = new ToolTip();
            addEntry.ToolTip = addEntryToolTip;
            addEntryToolTip.Content = "Add an Entry to the Universe.";
            addEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(editEntry);
            editEntry.Header = "_Edit an Entry";
            editEntry.Click += editEntryForm;
            ToolTip editEntryToolTip = new ToolTip();
            editEntry.ToolTip = editEntryToolTip;
            editEntryToolTip.Content = "Edit an Entry.";
            editEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(deleteEntry);
            deleteEntry.Header = "_Delete an Entry";
            deleteEntry.Click += deleteEntryClick;
            ToolTip deleteEntryToolTip = new ToolTip();
            deleteEntry.ToolTip = deleteEntryToolTip;
            deleteEntryToolTip.Content = "Delete a Single Entry.";
            deleteEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(deleteEntryRange);
            deleteEntryRange.Header = "_Delete Entry Range";
            deleteEntryRange.Click += deleteEntryRangeClick;
            ToolTip deleteEntryRangeToolTip = new ToolTip();
            deleteEntryRange.ToolTip = deleteEntryRangeToolTip;
            deleteEntryRangeToolTip.Content = "Delete Entries based on range of Entry Numbers.";
            deleteEntryRange.IsEnabled = false;
            
            entriesMenu.Items.Add(deleteEntryBySearch);
            deleteEntryBySearch.Header = "_Advanced Delete";
            deleteEntryBySearch.Click += deleteEntryBySearchClick;
            ToolTip deleteEntryBySearchToolTip = new ToolTip();
            deleteEntryBySearch.ToolTip = deleteEntryBySearchToolTip;
            deleteEntryBySearchToolTip.Content = "Delete Entries by Advanced Search";
            deleteEntryBySearch.IsEnabled = false;
            
            entriesMenu.Items.Add(printAnEntry);
            printAnEntry.Header = "_Print an Entry";
            printAnEntry.Click += PrintAnEntryClick;
            ToolTip printAnEntryToolTip = new ToolTip();
            printAnEntry.ToolTip = printAnEntryToolTip;
            printAnEntryToolTip.Content = "Print an Entry.";
            printAnEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(printLast10ModifiedEntries);
            printLast10ModifiedEntries.Header = "_Print Last 10 Modified Entries";
            printLast10ModifiedEntries.Click += PrintLast10ModifiedEntriesClick;
            ToolTip printLast10ModifiedEntriesToolTip = new ToolTip();
            printLast10ModifiedEntries.ToolTip = printLast10ModifiedEntriesToolTip;
            printLast10ModifiedEntriesToolTip.Content = "Print the Last 10 Entries Modified.";
            printLast10ModifiedEntries.IsEnabled = false;
            
            // This item and Search > Print All Entries share printAllEntriesClick, so both produce
            // the same output.
            entriesMenu.Items.Add(printAllEntries2);
            printAllEntries2.Header = "_Print All Entries";
            printAllEntries2.Click += printAllEntriesClick;
            ToolTip printAllEntries2ToolTip = new ToolTip();
            printAllEntries2.ToolTip = printAllEntries2ToolTip;
            printAllEntries2ToolTip.Content = "Print all Entries in the Universe.";
            printAllEntries2.IsEnabled = false;

            // Two separators in a row divide the basic entry commands from the connection commands
            // below them.
            entriesMenu.Items.Add(new Separator());
            entriesMenu.Items.Add(new Separator());

            entriesMenu.Items.Add(explodeEntry);
            explodeEntry.Header = "_Explode Entry";
            explodeEntry.Click += explodeEntryClickFromFormInput;
            ToolTip explodeEntryToolTip = new ToolTip();
            explodeEntry.ToolTip = explodeEntryToolTip;
            explodeEntryToolTip.Content = "Explode an Entry.";
            explodeEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(implodeEntry);
            implodeEntry.Header = "_Implode Entry";
            implodeEntry.Click += implodeEntryClickFromFormInput;
            ToolTip implodeEntryToolTip = new ToolTip();
            implodeEntry.ToolTip = implodeEntryToolTip;
            implodeEntryToolTip.Content = "Implode an Entry.";
            implodeEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(flatTrackEntry);
            flatTrackEntry.Header = "_Flat-Track Entry";
            flatTrackEntry.Click += flatTrackEntryClickFromFormInput;
            ToolTip flatTrackEntryToolTip = new ToolTip();
            flatTrackEntry.ToolTip = flatTrackEntryToolTip;
            flatTrackEntryToolTip.Content = "Flat-Track an Entry.";
            flatTrackEntry.IsEnabled = false;
            
            entriesMenu.Items.Add(customTrackEntry);
            customTrackEntry.Header = "_Custom-Track Entry";
            customTrackEntry.Click += customTrackEntryClickFromFormInput;
            ToolTip customTrackEntryToolTip = new ToolTip();
            customTrackEntry.ToolTip = customTrackEntryToolTip;
            customTrackEntryToolTip.Content = "Custom-Track an Entry.";
            customTrackEntry.IsEnabled = false;

            //Search Menu
            MenuItem SearchMenu = new MenuItem();
            SearchMenu.Header = "_Search";
            TheMainMenu.Items.Add(SearchMenu);
            
            SearchMenu.Items.Add(basicSearchEntries);
            basicSearchEntries.Header = "_Basic Search";
            basicSearchEntries.Click += basicSearchEntriesClick;
            ToolTip basicSearchEntriesToolTip = new ToolTip();
            basicSearchEntries.ToolTip = basicSearchEntriesToolTip;
            basicSearchEntriesToolTip.Content = "Basic Search of the Entries in the Universe.";
            basicSearchEntries.IsEnabled = false;
            
            SearchMenu.Items.Add(gotoEntry);
            gotoEntry.Header = "_Get an Entry";
            gotoEntry.Click += GoToEntryClick;
            ToolTip gotoEntryToolTip = new ToolTip();
            gotoEntry.ToolTip = gotoEntryToolTip;
            gotoEntryToolTip.Content = "Go to an Entry Number.";
            gotoEntry.IsEnabled = false;
            
            SearchMenu.Items.Add(getEntries);
            getEntries.Header = "_Get Range of Entries";
            getEntries.Click += getEntriesClick;
            ToolTip getEntriesToolTip = new ToolTip();
            getEntries.ToolTip = getEntriesToolTip;
            getEntriesToolTip.Content = "Retrieve a range of Entries";
            getEntries.IsEnabled = false;

            SearchMenu.Items.Add(fastFindSearch);
            fastFindSearch.Header = "_Fast-Find Search";
            fastFindSearch.Click += fastFindFromFormInput;
            ToolTip fastFindSearchToolTip = new ToolTip();
            fastFindSearch.ToolTip = fastFindSearchToolTip;
            fastFindSearchToolTip.Content = "Fast-Find search of the Entries in the Universe.";
            fastFindSearch.IsEnabled = false;

            SearchMenu.Items.Add(searchEntries);
            searchEntries.Header = "_Advanced Search";
            searchEntries.Click += searchEntriesClick;
            ToolTip searchEntriesToolTip = new ToolTip();
            searchEntries.ToolTip = searchEntriesToolTip;
            searchEntriesToolTip.Content = "Advanced Search of the Entries in the Universe.";
            searchEntries.IsEnabled = false;

            SearchMenu.Items.Add(printAllEntries);
            printAllEntries.Header = "_Print All Entries";
            printAllEntries.Click += printAllEntriesClick;
            ToolTip printAllEntriesToolTip = new ToolTip();
            printAllEntries.ToolTip = printAllEntriesToolTip;
            printAllEntriesToolTip.Content = "Print all Entries in the Universe.";
            printAllEntries.IsEnabled = false;

            //Utilities Menu
            MenuItem utilsMenu = new MenuItem();
            utilsMenu.Header = "_Utilities";
            TheMainMenu.Items.Add(utilsMenu);
            
            utilsMenu.Items.Add(saveHistory);
            saveHistory.Header = "_Save History";
            saveHistory.Click += saveHistoryClick;
            ToolTip saveHistoryToolTip = new ToolTip();
            saveHistory.ToolTip = saveHistoryToolTip;
            saveHistoryToolTip.Content = "Save the text History.";
            saveHistory.IsEnabled = false;
            
            utilsMenu.Items.Add(makeCopy);
            makeCopy.Header = "_Make Copy of Universe file";
            makeCopy.Click += makeCopyClick;
            ToolTip makeCopyToolTip = new ToolTip();
            makeCopy.ToolTip = makeCopyToolTip;
            makeCopyToolTip.Content = "Make a copy of this Universe (File).";
            makeCopy.IsEnabled = false;

            utilsMenu.Items.Add(importData);
            importData.Header = "_Import Data";
            importData.Click += importDataClick;
            ToolTip importDataToolTip = new ToolTip();
            importData.ToolTip = importDataToolTip;
            importDataToolTip.Content = "Import data from csv file.";
            importData.IsEnabled = false;
            
            utilsMenu.Items.Add(exportData);
            exportData.Header = "_Export Data";
            exportData.Click += exportDataClick;
            ToolTip exportDataToolTip = new ToolTip();
            exportData.ToolTip = exportDataToolTip;
            exportDataToolTip.Content = "Export data to csv file.";
            exportData.IsEnabled = false;
            
            utilsMenu.Items.Add(showDeletedEntries);
            showDeletedEntries.Header = "_Show Deleted Entries";
            showDeletedEntries.Click += showDeletedEntriesClick;
            ToolTip showDeletedEntriesToolTip = new ToolTip();
            showDeletedEntries.ToolTip = showDeletedEntriesToolTip;
            showDeletedEntriesToolTip.Content = "Show all deleted Entries in the Universe since last DeFrag.";
            showDeletedEntries.IsEnabled = false;

            utilsMenu.Items.Add(defragTheUniverse);
            defragTheUniverse.Header = "_Defrag Universe";
            defragTheUniverse.Click += defragTheUniverseClick;
            ToolTip defragTheUniverseToolTip = new ToolTip();
            defragTheUniverse.ToolTip = defragTheUniverseToolTip;
            defragTheUniverseToolTip.Content = "Defragment the Universe file.";
            defragTheUniverse.IsEnabled = false;

            //Help Menu
            MenuItem helpMenu = new MenuItem();
            helpMenu.Header = "_Help";
            TheMainMenu.Items.Add(helpMenu);
            // The Help items are enabled here, and neither enable helper changes them, so they
            // stay usable in any state, including when no universe is open.
            helpMenu.Items.Add(purchaseLicense);
            purchaseLicense.Header = "_Purchase License";
            purchaseLicense.Click += purchaseLicenseClick;
            ToolTip purchaseLicenseToolTip = new ToolTip();
            purchaseLicense.ToolTip = purchaseLicenseToolTip;
            purchaseLicenseToolTip.Content = "Purchase a License";
            purchaseLicense.IsEnabled = true;

            helpMenu.Items.Add(enterLicenseKey);
            enterLicenseKey.Header = "_Enter License Key";
            enterLicenseKey.Click += enterLicenseKeyClick;
            ToolTip enterLicenseKeyToolTip = new ToolTip();
            enterLicenseKey.ToolTip = enterLicenseKeyToolTip;
            enterLicenseKeyToolTip.Content = "Enter the License Key";
            enterLicenseKey.IsEnabled = true;

            helpMenu.Items.Add(aboutLansabex);
            aboutLansabex.Header = "_About Lansabex";
            aboutLansabex.Click += aboutClick;
            ToolTip aboutLansabexToolTip = new ToolTip();
            aboutLansabex.ToolTip = aboutLansabexToolTip;
            aboutLansabexToolTip.Content = "About Lansabex ";
            aboutLansabex.IsEnabled = true;
        }

        /// <summary>
        /// Clears all history and starts a new HISTORY header with the current time. The earlier
        /// text is lost unless it was saved first.
        /// </summary>
        private async void clearTheScreenClick(object sender, RoutedEventArgs e)
        {
            DateTime dt = DateTime.Now;
            the_text_window.Text = string.Empty;
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            the_text_window.AppendText("\n\nHISTORY  " + dt.ToString("M/d/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture) + "..........\n\n\n");
            e.Handled = true;
        }

        /// <summary>
        /// WPF toggles a checkable item's IsChecked before raising Click, so this handler reads the
        /// new state. Turning Verbose on also forces Auto Indicator on and enabled. Turning Verbose
        /// off forces Auto Indicator off and disabled, which keeps the two Utilities flags
        /// consistent.
        /// </summary>
        private async void printAllConnectionsClick(object sender, RoutedEventArgs e)
        {
            if (printAllConnections.IsChecked == true)
            {
                MessageBox.Show("Verbose mode is checked, so for each Entry that is printed, all of its Connections will also be printed.",
                    "Verbose Print Mode", MessageBoxButton.OK, MessageBoxImage.Information);
                Utilities.verbose = true;
                autoIndicatorMode.IsEnabled = true;
                autoIndicatorMode.IsChecked = true;
                Utilities.auto_indicator = true;
            }
            else
            {
                MessageBox.Show("Verbose mode is not checked, so for each Entry that is printed, only a summary of its Connections will be printed.",
                    "Regular Print Mode", MessageBoxButton.OK, MessageBoxImage.Information);
                Utilities.verbose = false;
                autoIndicatorMode.IsEnabled = false;
                autoIndicatorMode.IsChecked = false;
                Utilities.auto_indicator = false;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the already-toggled check state into Utilities.auto_indicator. It can only be
        /// reached while Verbose is on, because the item is disabled otherwise.
        /// </summary>
        private async void autoIndicatorModeClick(object sender, RoutedEventArgs e)
        {
            if (autoIndicatorMode.IsChecked == true)
            {
                MessageBox.Show("Auto Indicator mode is checked, so every Connection made automatically by the Lansabex Emergent Information system will be preceded with \"[Auto]\" to flag that this is an automatically-generated connection.",
                    "Auto Indicator Mode", MessageBoxButton.OK, MessageBoxImage.Information);
                Utilities.auto_indicator = true;
            }
            else
            {
                MessageBox.Show("Auto Indicator mode is not checked, so Connections made automatically by the Lansabex Emergent Information system will be printed out just like any other Connection with no indication that they have been generated automatically.",
                    "Auto Indicator Not Displayed", MessageBoxButton.OK, MessageBoxImage.Information);
                Utilities.auto_indicator = false;
            }
            e.Handled = true;
        }
   
        /// <summary>
        /// Prompt-driven add. key_control stays true for the whole await so that Enter presses in
        /// the text window reach the command processor; it is cleared before the caret is moved to
        /// the end.
        /// </summary>
        private async void addEntryClick(object sender, RoutedEventArgs e)
        {
            Utilities.key_control = true;
            await Universe2.AddEntryToUniverse(the_text_window);
            Utilities.key_control = false;
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            CloseChildWindows();
            e.Handled = true;
        }

        private dataComponentEntry CreateDataEntryWindow()
        {
            return new dataComponentEntry();

        }

        /// <summary>
        /// Opens the component-by-component entry form for a freshly numbered entry. Button
        /// handlers are attached after Show, and all of them work on the shared anEntry and
        /// dataEntryWindow fields.
        /// </summary>
        private void addEntryClickFromForm(object sender, RoutedEventArgs e)
        {
            dataEntryWindow = CreateDataEntryWindow();

            try
            {
                anEntry.ClearEntry();
                long newEntryNumber;
                // The form is sized to the main window minus a margin, with a floor of 500 on each
                // side. For example, an ActualWidth of 900 gives 850, while 400 gives 350, which
                // is raised to 500.
                double desiredWidth = this.ActualWidth - 50;
                double desiredHeight = this.ActualHeight - 30;
                // The entry number is taken from Universe2 before the form opens and is shown in
                // the form's entryNumber box.
                newEntryNumber = Universe2.GetNewEntryNumber();
                anEntry.EntryNumber = newEntryNumber;
                dataEntryWindow.Owner = this;
                dataEntryWindow.Width = desiredWidth >= 500 ? desiredWidth : 500;
                dataEntryWindow.Height = desiredHeight >= 500 ? desiredHeight : 500;
                dataEntryWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dataEntryWindow.Background = backgroundBrush;
                dataEntryWindow.Foreground = foregroundBrush;
                dataEntryWindow.Show();
                dataEntryWindow.NumericDataInputButton.Click += NumericInputEventHandler;
                dataEntryWindow.TextDataInputButton.Click += TextInputEventHandler;
                dataEntryWindow.DateTimeInputButton.Click += DateTimeInputEventHandler;
                dataEntryWindow.DoneWithEntry.Click += DoneEnteringDataEventHandler;
                dataEntryWindow.CancelEntryCreation.Click += CancelEntryCreationEventHandler;
                dataEntryWindow.ConnectToOtherEntries.Click += ConnectToOtherEntriesEventHandler;
                dataEntryWindow.entryNumber.Text = anEntry.EntryNumber.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            // CloseChildWindows does not close dataEntryWindow, so the form just shown stays open.
            CloseChildWindows();
            e.Handled = true;
        }

        /// <summary>
        /// Starts an edit by asking for the entry number. The menu is disabled first. If an entry
        /// window or an edit-number window is still loaded, the click returns with the menu left
        /// disabled, and that window's closing handler restores it.
        /// </summary>
        public void editEntryForm(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            DisableEntriesPartOfMenu();
            if (DataInputWindow1 != null && DataInputWindow1.IsLoaded == true) return;
            if (EditEntryNumberWindow1 != null && EditEntryNumberWindow1.IsLoaded == true) return;
            entryMode = 2;  
            EntryOperations();
        }

        /// <summary>
        /// Same guard sequence as editEntryForm, but opens the add form in mode 1.
        /// </summary>
        public void addEntryForm(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            DisableEntriesPartOfMenu();
            if (DataInputWindow1 != null && DataInputWindow1.IsLoaded == true) return;
            if (EditEntryNumberWindow1 != null && EditEntryNumberWindow1.IsLoaded == true) return;
            entryMode = 1;  
            EntryOperations();
        }

        /// <summary>
        /// Opens the window that matches entryMode. Mode 1 shows DataInputWindow1 with the next
        /// entry number from Universe2 filled in. Mode 2 shows the small edit-number prompt, whose
        /// confirm button continues in GotoEntryEdit_Click. Any other value does nothing.
        /// </summary>
        private void EntryOperations()
        {
            if (entryMode == 1)
            {
                DataInputWindow1 = new DataInputWindow();
                DataInputWindow1.entryNumber.Text = Universe2.GetEntryNumber().ToString();  
                try
                {
                    DataInputWindow1.Width = 1000;
                    DataInputWindow1.Height = 1000;
                    DataInputWindow1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    DataInputWindow1.Background = backgroundBrush;
                    DataInputWindow1.Foreground = foregroundBrush;
                    DataInputWindow1.Show();
                    // Handlers are attached after Show. The Closing subscription is what
                    // re-enables the menu when the user closes the window from its title bar.
                    DataInputWindow1.EnterEntry_Button.Click += CreateEntry_Click;
                    DataInputWindow1.QuitEntry_Button.Click += QuitEntry_Click;
                    DataInputWindow1.Closing += DataInputWindowClosing;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                DisableEntriesPartOfMenu();
                return;
            }
            if (entryMode == 2)
            {
                EditEntryNumberWindow1 = new EditEntryNumberWindow();
                try
                {
                    EditEntryNumberWindow1.Owner = this;
                    EditEntryNumberWindow1.Width = 500;
                    EditEntryNumberWindow1.Height = 500;
                    EditEntryNumberWindow1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    EditEntryNumberWindow1.Background = backgroundBrush;
                    EditEntryNumberWindow1.Foreground = foregroundBrush;
                    EditEntryNumberWindow1.Show();
                    EditEntryNumberWindow1.EnterEntryNumberToEditButton.Click += GotoEntryEdit_Click;
                    EditEntryNumberWindow1.CancelEntryNumberToEdit.Click += CancelEntryEdit_Click;
                    EditEntryNumberWindow1.Closing += EntryEditNumberWindowClosing;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                DisableEntriesPartOfMenu();
            }
        }

        /// <summary>
        /// Cancel closes the prompt. Both the closing handler and the explicit call enable the
        /// menu, and enabling twice leaves the same state.
        /// </summary>
        private void CancelEntryEdit_Click(object sender, RoutedEventArgs e)
        {
            EditEntryNumberWindow1.Close();
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Runs on every close of the add or edit form, including the close done by QuitEntry_Click
        /// through CloseChildWindows, so the menu comes back with it.
        /// </summary>
        private void DataInputWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EnableEntriesPartOfMenu();
        }

        private void EntryEditNumberWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Shared save handler for add and edit. entryMode, EntryToEdit and
        /// entryStatusAttributePosition tell Universe2.CreateEntry which case applies. The entry
        /// number box is refreshed, then QuitEntry_Click resets the mode, closes the windows and
        /// re-enables the menu.
        /// </summary>
        private async void CreateEntry_Click(object sender, RoutedEventArgs e)
        {
            await Universe2.CreateEntry(DataInputWindow1, the_text_window, entryMode, EntryToEdit, entryStatusAttributePosition);
            DataInputWindow1.entryNumber.Text = Universe2.GetEntryNumber().ToString();
            QuitEntry_Click(sender, e);
            e.Handled = true;
        }

        /// <summary>
        /// Ends any add or edit session. entryMode goes back to 0, so a stale mode is not passed to
        /// the next save.
        /// </summary>
        private void QuitEntry_Click(object sender, RoutedEventArgs e)
        {
            entryMode = 0;
            CloseChildWindows();
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Second step of editing. The number prompt is closed, then Universe2 looks up the entry
        /// and returns a found flag, the number, the loaded entry and its status position. The edit
        /// form opens only when the entry was found and its number is positive.
        /// </summary>
        private async void GotoEntryEdit_Click(object sender, RoutedEventArgs e)
        {
            long entryNumber2 = 0;
            EditEntryNumberWindow1.Close();
            DisableEntriesPartOfMenu();
            EntryToEdit = new Entry();
            var editLookup = await Universe2.GetEditEntryNumber(EditEntryNumberWindow1, the_text_window);
            var entryFound = editLookup.result;
            entryNumber2 = editLookup.entryNumber;
            EntryToEdit = editLookup.EntryToEdit;
            entryStatusAttributePosition = editLookup.entryStatusAttributePosition;

            // Example: a lookup that reports not found, or that returns number 0, appends " Entry
            // No. 0 does not exist." and ends the session through QuitEntry_Click.
            if (entryFound == false || entryNumber2 <= 0)
            {
                the_text_window.AppendText($" Entry No. {entryNumber2} does not exist.\n");
                QuitEntry_Click(sender, e);
                return;
            }

            DataInputWindow1 = new DataInputWindow();
            DataInputWindow1.entryNumber.Text = entryNumber2.ToString();
            try
            {
                DataInputWindow1.Width = 1000;
                DataInputWindow1.Height = 1000;
                DataInputWindow1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // This is the same window as the add form, retitled and given a wider save button
                // for its longer label.
                DataInputWindow1.EntryWindowTitle.Text = "Edit An Entry";
                DataInputWindow1.EnterEntry_Button.Content = "SAVE EDITED ENTRY";
                DataInputWindow1.EnterEntry_Button.Width = 210;
                DataInputWindow1.Background = backgroundBrush;
                DataInputWindow1.Foreground = foregroundBrush;
                DataInputWindow1.Show();
                DataInputWindow1.EnterEntry_Button.Click += CreateEntry_Click;
                DataInputWindow1.QuitEntry_Button.Click += QuitEntry_Click;
                DataInputWindow1.Closing += DataInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            // The fields are filled from the loaded entry after the window is shown; the ref lets
            // ToEditEntry work directly on the window held in the field.
            EntryToEdit.ToEditEntry(ref DataInputWindow1);
            e.Handled = true;
        }

        /// <summary>
        /// Adds one numeric component to anEntry. Parsing uses the current culture. Empty or
        /// non-numeric text throws, is caught, clears both boxes and adds nothing.
        /// </summary>
        private void NumericInputEventHandler(object sender, RoutedEventArgs e)
        {
            string theName, theUnits;
            decimal tempNumericValue = 0.0m;
            try
            {
                tempNumericValue = Convert.ToDecimal(dataEntryWindow.NumericComponentValue.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Numeric Value. Re-enter.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                dataEntryWindow.NumericComponentValue.Text = "";
                dataEntryWindow.NumericComponentVerificationBox.Text = "";
                return;
            }
            theName = dataEntryWindow.NumericComponentName.Text;
            theUnits = dataEntryWindow.Units.Text;
            // Example: name Length, value 12.5 and units cm show "You entered Length:  12.5 cm",
            // and a NumericData with those three values is appended.
            dataEntryWindow.NumericComponentVerificationBox.Text = $"You entered {theName}:  {tempNumericValue} {theUnits}";
            anEntry.theComponents.Add(new NumericData(theName, tempNumericValue, theUnits));
            // NumberOfComponents is kept in step with theComponents by hand.
            // DoneEnteringDataEventHandler relies on it to decide whether the entry has any
            // content.
            anEntry.NumberOfComponents++;
        }

        /// <summary>
        /// Adds a text component with whatever name and content are typed; empty strings are
        /// accepted. The verification line is written only after the add succeeds.
        /// </summary>
        private void TextInputEventHandler(object sender, RoutedEventArgs e)
        {
            string tName, tValue;
            try
            {
                tName = dataEntryWindow.TextComponentName.Text;
                tValue = dataEntryWindow.TextComponentContent.Text;
                anEntry.theComponents.Add(new TextData(tName, tValue));
                anEntry.NumberOfComponents++;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            dataEntryWindow.TextComponentVerificationBox.Text = "You entered  " + tName + ":  " + tValue;
        }

        /// <summary>
        /// Adds a date-time component stored as ticks. Any text that DateTime.TryParse accepts in
        /// the current culture is taken and written back in a fixed invariant format. Rejected text
        /// clears both boxes and adds nothing.
        /// </summary>
        private void DateTimeInputEventHandler(object sender, RoutedEventArgs e)
        {
            string tempName = dataEntryWindow.DateTimeComponentName.Text;
            string tempDateString = dataEntryWindow.DateTimeComponentValue.Text;
            DateTime outputDateTime;
            long tempTicks;
            if (DateTime.TryParse(tempDateString, out outputDateTime))
            {
                // The echoed text follows this fixed pattern, spaces included, however the user
                // typed the date; the stored ticks hold the full parsed value.
                tempDateString = outputDateTime.ToString("M / d / yyyy H: mm: ss", System.Globalization.CultureInfo.InvariantCulture);
                dataEntryWindow.DateTimeComponentValue.Text = tempDateString;
                tempTicks = outputDateTime.Ticks;
            }
            else
            {
                MessageBox.Show("Entered an invalid date. Re-enter.", "Invalid", MessageBoxButton.OK, MessageBoxImage.Warning);
                dataEntryWindow.DateTimeComponentValue.Text = "";
                dataEntryWindow.DateTimeComponentVerificationBox.Text = "";
                return;
            }
            dataEntryWindow.DateTimeComponentVerificationBox.Text = "You entered " + tempName + ": " + tempDateString;
            anEntry.theComponents.Add(new TheDateTime(tempName, tempTicks));
            anEntry.NumberOfComponents++;
        }

        /// <summary>
        /// Finishes the form entry. An entry needs either a non-empty name or at least one
        /// component, or nothing is written. After a write error the form stays open so the user
        /// can retry or cancel; in the other two cases the form is closed.
        /// </summary>
        private void DoneEnteringDataEventHandler(object sender, RoutedEventArgs e)
        {
            anEntry.EntryName = dataEntryWindow.entryName.Text;
            anEntry.FastFind = dataEntryWindow.fastFindContent.Text;
            if (anEntry.EntryName != "" || anEntry.NumberOfComponents >= 1)
            {
                try
                {
                    Universe2.WriteEntryToUniverse(anEntry, the_text_window);
                    // The confirmation box shows the entry through its ToString.
                    MessageBox.Show($"{anEntry}", "Entry Confirmation", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            else
            {
                MessageBox.Show("Insufficient input to create an Entry.", "Invalid", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            dataEntryWindow.Close();
        }

        private void CancelEntryCreationEventHandler(object sender, RoutedEventArgs e)
        {
            dataEntryWindow.Close();
        }

        private void ConnectToOtherEntriesEventHandler(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Connecting to other Entries not yet implemented.", "Connect to Other Entries", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Shows the single-number prompt for jumping to an entry. Its confirm button runs
        /// GeneralSingleInputWindowClick, the same handler that Print An Entry uses.
        /// </summary>
        private void GoToEntryClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Go To An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Go To Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Get Entry";
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += GeneralSingleInputWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton2.Click += CloseGetAnEntry_Click;
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Confirm handler shared by Go To and Print An Entry. Text that Convert.ToInt64 rejects,
        /// such as an empty box, letters or a value beyond the range of long, keeps the prompt open
        /// for another try. A valid number closes the prompt and runs Universe2.Search for that one
        /// entry.
        /// </summary>
        private async void GeneralSingleInputWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput;
            long entryNumber = 0;
            long entryFrom = 0;
            long entryTo = 0;
            dataInput = GeneralSingleInput1.GeneralSingleInputBox.Text;
            try
            {
                entryNumber = Convert.ToInt64(dataInput);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }
            GeneralSingleInput1.Close();
            // Search mode values used in this window: 0 is the prompt-driven advanced search, 1 is
            // export to a file, 2 is one entry by number, 3 is a range, and 4 is advanced delete.
            // Arguments a mode does not take are passed as empty or zero.
            await Universe2.Search(the_text_window, 2, "", entryNumber, entryFrom, entryTo);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Cancel for the single-number prompt; the Closing handler also re-enables the menu.
        /// </summary>
        private void CloseGetAnEntry_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Closing handler attached to each single-number prompt. However the prompt closes, focus
        /// and the caret return to the end of the history and the menu is re-enabled.
        /// </summary>
        private void GeneralSingleInputWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Shows the two-number prompt for retrieving a range of entries.
        /// </summary>
        private void getEntriesClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralDoubleInput1 = new GeneralDoubleInput();
            try
            {
                GeneralDoubleInput1.Owner = this;
                GeneralDoubleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralDoubleInput1.Title = "Get Entries.....";
                GeneralDoubleInput1.GeneralDoubleInputHeadingLabel.Content = "Get A Range of Entries";
                GeneralDoubleInput1.GeneralDoubleInput1Label.Content = "From Entry Number";
                GeneralDoubleInput1.GeneralDoubleInput2Label.Content = "To Entry Number";
                GeneralDoubleInput1.Background = backgroundBrush;
                GeneralDoubleInput1.Foreground = foregroundBrush;
                GeneralDoubleInput1.GeneralDoubleInputButton1.Content = "Get The Entries";
                GeneralDoubleInput1.GeneralDoubleInputButton2.Content = "Cancel";
                GeneralDoubleInput1.Show();
                GeneralDoubleInput1.GeneralDoubleInputButton1.Click += GeneralDoubleInputWindowClick;
                GeneralDoubleInput1.GeneralDoubleInputButton2.Click += GeneralDoubleCloseClick;
                GeneralDoubleInput1.Closing += GeneralDoubleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Both boxes must convert to long, and the prompt stays open if either one fails. The
        /// numbers go to Universe2.Search mode 3 in the order they were typed.
        /// </summary>
        private async void GeneralDoubleInputWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput1, dataInput2;
            long entryFrom, entryTo;
            long entryNumber = 0;
            dataInput1 = GeneralDoubleInput1.GeneralDoubleInput1TextBox.Text;
            dataInput2 = GeneralDoubleInput1.GeneralDoubleInput2TextBox.Text;
            try
            {
                entryFrom = Convert.ToInt64(dataInput1);
                entryTo = Convert.ToInt64(dataInput2);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }

            GeneralDoubleInput1.Close();
            await Universe2.Search(the_text_window, 3, "", entryNumber, entryFrom, entryTo);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void GeneralDoubleCloseClick(object sender, RoutedEventArgs e)
        {
            GeneralDoubleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Closing handler shared by the get-range and delete-range prompts.
        /// </summary>
        private void GeneralDoubleInputWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Print An Entry uses the same prompt and the same confirm handler as Go To; only the
        /// title, label and button text differ.
        /// </summary>
        private void PrintAnEntryClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Print An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Print Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Print Entry";
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += GeneralSingleInputWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton2.Click += ClosePrintAnEntry_Click;
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        private void ClosePrintAnEntry_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// The call is synchronous, so the menu is re-enabled as soon as it returns. Any exception
        /// is reported with a DIAGNOSTIC prefix.
        /// </summary>
        private void PrintLastXEntriesClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            try
            {
                Universe2.GetLastXEntries(the_text_window);
            }
            catch (Exception ex)
            {
                MessageBox.Show("DIAGNOSTIC: " + ex.Message);
            }
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Awaited print of recently modified entries. Errors are shown, and the menu is re-enabled
        /// in either case.
        /// </summary>
        private async void PrintLast10ModifiedEntriesClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            try
            {
                await Universe2.GetLast10ModifiedEntries(the_text_window);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Opens the non-modal basic search window, which stays open across searches. Find may be
        /// pressed again and again, Cancel goes to Universe2's cancel method, and Close or the
        /// title bar re-enables the menu.
        /// </summary>
        private async void basicSearchEntriesClick(object sender, RoutedEventArgs e)
        {
            
            DisableEntriesPartOfMenu();
            BasicSearchWindow1 = new BasicSearchWindow();
            try
            {
                BasicSearchWindow1.Owner = this;
                BasicSearchWindow1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                BasicSearchWindow1.Background = backgroundBrush;
                BasicSearchWindow1.Foreground = foregroundBrush;
                BasicSearchWindow1.Show();
                BasicSearchWindow1.TheSearchContent.SelectionStart = BasicSearchWindow1.TheSearchContent.SelectionStart;
                BasicSearchWindow1.Closing += SearchWindowClosing;
                BasicSearchWindow1.FindButton.Click += FindButton_Click;
                BasicSearchWindow1.CancelButton.Click += CancelButton_Click;
                BasicSearchWindow1.CloseButton.Click += CloseButton_Click;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Each Find re-parses the current search text into typed terms and hands them to
        /// Universe2.BasicSearch. The caret is moved to the end both before and after, so the
        /// output lands at the bottom of the history.
        /// </summary>
        private void FindButton_Click(object sender, RoutedEventArgs e)
        {
            List<SearchTerms> searchList = ParseSearchTerms(BasicSearchWindow1.TheSearchContent.Text);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            Universe2.BasicSearch(the_text_window, searchList);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Calls Universe2.CancelBasicSearch and leaves the search window open.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Universe2.CancelBasicSearch();
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            e.Handled = true;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            BasicSearchWindow1.Close();
            EnableEntriesPartOfMenu();
        }

    private void SearchWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        EnableEntriesPartOfMenu();
    }

        /// <summary>
        /// Splits the input on spaces, dropping empty pieces, and classifies each piece. A piece
        /// with exactly one dash is a range: two M/d/yyyy dates give a date range, two decimals
        /// give a numeric range, and anything else becomes a text term. A piece without that single
        /// dash becomes a single date, a single number, or text.
        /// </summary>
        private List<SearchTerms> ParseSearchTerms(string searchTextInput)
        {
        List<SearchTerms> searchList = new List<SearchTerms>();
        string[] searchTerms = searchTextInput.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        foreach (var searchInput in searchTerms)
        {
            // Example: "10-20" becomes a numeric range from 10 to 20. "-5" splits into an empty
            // first half, which is neither a date nor a number, so the whole of "-5" becomes a
            // text term. "1-2-3" has two dashes, goes to the single-piece checks below and ends as
            // text.
            if (searchInput.Count(x => x == '-') == 1)
            {
                string[] subStrings = searchInput.Split('-');
                // The else branches attach to these outer tests. When the first half is a date or
                // a number but the second half is not the same kind, the piece adds no term.
                if (DateTime.TryParseExact(subStrings[0], "M/d/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture,
                                            System.Globalization.DateTimeStyles.None, out DateTime tempDateTime1))
                {
                    if (DateTime.TryParseExact(subStrings[1], "M/d/yyyy",
                                                System.Globalization.CultureInfo.InvariantCulture,
                                                System.Globalization.DateTimeStyles.None, out DateTime tempDateTime2))
                    {
                    // Both halves are written back as M/d/yyyy, so leading zeros typed in a range
                    // are dropped; the single-date branch below passes the typed text on
                    // unchanged.
                    searchList.Add(new DateTimeSearchTerm(tempDateTime1.ToString("M/d/yyyy",
                                                    System.Globalization.CultureInfo.InvariantCulture),
                                                    tempDateTime2.ToString("M/d/yyyy",
                                                    System.Globalization.CultureInfo.InvariantCulture)));
                    }
                }
                else if (decimal.TryParse(subStrings[0], out decimal tempDecimal1))
                {
                    if (decimal.TryParse(subStrings[1], out decimal tempDecimal2))
                    {
                    searchList.Add(new NumericSearchTerm(tempDecimal1, tempDecimal2));
                    }
                }
                else
                {
                    searchList.Add(new TextSearchTerm(searchInput));
                }
            }
            else if (DateTime.TryParseExact(searchInput, "M/d/yyyy",
                                            System.Globalization.CultureInfo.InvariantCulture,
                                            System.Globalization.DateTimeStyles.None, out DateTime tempDateTime1))
            {
                searchList.Add(new DateTimeSearchTerm(searchInput, searchInput));
            }
            else if (decimal.TryParse(searchInput, out decimal tempDecimal))
            {
                // A lone number becomes a range whose two ends are equal; for example, "7" gives 7
                // to 7.
                searchList.Add(new NumericSearchTerm(tempDecimal, tempDecimal));
            }
            else
            {
                searchList.Add(new TextSearchTerm(searchInput));
            }
        }


        return searchList;
        }

        /// <summary>
        /// Prompt-driven advanced search in the main text window. key_control stays set for the
        /// whole await so that each Enter reaches the command processor.
        /// </summary>
        private async void searchEntriesClick(object sender, RoutedEventArgs e)
        {
            long entryNumber = 0;
            long entryFrom = 0;
            long entryTo = 0;
            DisableEntriesPartOfMenu();
            MessageBox.Show("Follow the prompts in the main text window......", "Advanced Search", MessageBoxButton.OK, MessageBoxImage.Information);
            Utilities.key_control = true;
            await Universe2.Search(the_text_window, 0, "", entryNumber, entryFrom, entryTo);
            Utilities.key_control = false;
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Opens a second BasicSearchWindow retitled for fast-find, with handlers kept separate
        /// from the basic search window.
        /// </summary>
        private async void fastFindFromFormInput(object sender, RoutedEventArgs e)
        {

            DisableEntriesPartOfMenu();
            BasicSearchWindow2 = new BasicSearchWindow();
            try
            {
                BasicSearchWindow2.Owner = this;
                BasicSearchWindow2.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                BasicSearchWindow2.Background = backgroundBrush;
                BasicSearchWindow2.Foreground = foregroundBrush;
                BasicSearchWindow2.Title = "Fast-Find Search";
                BasicSearchWindow2.FormInputLabel.Content = "Fast-Find Search";
                BasicSearchWindow2.Show();
                BasicSearchWindow2.Closing += SearchWindowClosing2;
                BasicSearchWindow2.FindButton.Click += FastFindButton_Click;
                BasicSearchWindow2.CancelButton.Click += CancelButton_Click_2;
                BasicSearchWindow2.CloseButton.Click += CloseButton_Click_2;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Parses the text with the same rules as basic search, then awaits
        /// Universe2.FastFindSearch.
        /// </summary>
        private async void FastFindButton_Click(object sender, RoutedEventArgs e)
        {
            List<SearchTerms> searchList = ParseSearchTerms(BasicSearchWindow2.TheSearchContent.Text);
            await Universe2.FastFindSearch(the_text_window, searchList);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            e.Handled = true; 
        }

        /// <summary>
        /// Prompt-driven fast-find through Universe2.FFSearch, with the menu disabled while it
        /// runs.
        /// </summary>
        private async void fastFindSearchClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            await Universe2.FFSearch(the_text_window);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void SearchWindowClosing2(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EnableEntriesPartOfMenu();
        }

        private void CloseButton_Click_2(object sender, RoutedEventArgs e)
        {
            BasicSearchWindow2.Close();
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// Cancels through CancelBasicSearch2, which is kept apart from the basic search's cancel
        /// method.
        /// </summary>
        private void CancelButton_Click_2(object sender, RoutedEventArgs e)
        {
            Universe2.CancelBasicSearch2();
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Returns a task that sleeps for three seconds on a pool thread and then yields a fixed
        /// message.
        /// </summary>
        private Task<string> DoWork()
        {
            return Task.Run(() =>
            {
                System.Threading.Thread.Sleep(3000);
                return "Fast-Find Search not yet implemented.";
            });
        }

        /// <summary>
        /// Errors from the print are shown with a prefix, and the menu is re-enabled either way.
        /// </summary>
        private async void printAllEntriesClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            try
            {
                await Universe2.PrintAllEntriesInUniverse(1, the_text_window);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Print All Entries Issue: " + ex.Message);
            }
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private async void showDeletedEntriesClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            // Mode 2 prints deleted entries, and mode 1 prints all entries. The menu is
            // re-enabled once printing finishes.
            await Universe2.PrintAllEntriesInUniverse(2, the_text_window);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// The test window is sized from the main window's Width and Height minus a margin, with a
        /// floor of 400. For example, a width of 420 gives 370, which is raised to 400.
        /// </summary>
        private void Test1Click(object sender, RoutedEventArgs e)
        {
            double desiredWidth = this.Width - 50;
            double desiredHeight = this.Height - 30;

            Test1 test1Instantiation = new Test1();
            test1Instantiation.Owner = this;
            test1Instantiation.Width = desiredWidth >= 400 ? desiredWidth : 400;
            test1Instantiation.Height = desiredHeight >= 400 ? desiredHeight : 400;
            test1Instantiation.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            test1Instantiation.Show();
            e.Handled = true;
        }

        /// <summary>
        /// Shows the Test2 window; its button runs Test2_Click.
        /// </summary>
        private void Test2Click(object sender, RoutedEventArgs e)
        {
            Test2_Instantiation = new Test2();
            try
            {
                Test2_Instantiation.Owner = this;
                Test2_Instantiation.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                Test2_Instantiation.Show();
                Test2_Instantiation.TestDataInputButton.Click += Test2_Click;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Closes the test window, parses numbers from its input text through
        /// Universe2.ParseTextForNumbers, and prints each decimal on its own line.
        /// </summary>
        private void Test2_Click(object sender, RoutedEventArgs e)
        {
            Test2_Instantiation.Close();
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            List <decimal> tempListOfTestNumbers = Universe2.ParseTextForNumbers(Test2_Instantiation.TestDataInput.Text, the_text_window);
            the_text_window.AppendText("\n\nOutput The Parsed Decimal List:\n");
            foreach (var d in tempListOfTestNumbers)
            {
                the_text_window.AppendText($"{d}\n");
            }
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Prompt-driven edit, with key_control held during the await.
        /// </summary>
        private async void editEntryClick(object sender, RoutedEventArgs e)
        {
            Utilities.key_control = true;
            await Universe2.EditAnEntry(the_text_window);
            Utilities.key_control = false;
            e.Handled = true;
        }

        /// <summary>
        /// Prompt-driven replace; the 'r' argument picks the replace branch of ReplaceOrDelete.
        /// </summary>
        private async void replaceEntryClick(object sender, RoutedEventArgs e)
        {
            await Universe2.ReplaceOrDelete('r', the_text_window);
            e.Handled = true;
        }

        /// <summary>
        /// Single-number prompt for deleting one entry; its Delete button runs
        /// DeleteEntryWindowClick.
        /// </summary>
        private void deleteEntryClick(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Delete An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Delete Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += DeleteEntryWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Delete";
                GeneralSingleInput1.GeneralSingleInputButton2.Click += CloseDeleteAnEntry_Click;
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Invalid text keeps the prompt open. A valid number closes the prompt and awaits
        /// Universe2.DeleteUsingTextBoxInput.
        /// </summary>
        private async void DeleteEntryWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput;
            long entryNumber = 0;
            dataInput = GeneralSingleInput1.GeneralSingleInputBox.Text;
            try
            {
                entryNumber = Convert.ToInt64(dataInput);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }
            GeneralSingleInput1.Close();
            await Universe2.DeleteUsingTextBoxInput(the_text_window, entryNumber);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void CloseDeleteAnEntry_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        private void deleteEntryRangeClick(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            DisableEntriesPartOfMenu();
            GeneralDoubleInput1 = new GeneralDoubleInput();
            try
            {
                GeneralDoubleInput1.Owner = this;
                GeneralDoubleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralDoubleInput1.Title = "Get Entries.....";
                GeneralDoubleInput1.GeneralDoubleInputHeadingLabel.Content = "Delete A Range of Entries";
                GeneralDoubleInput1.GeneralDoubleInput1Label.Content = "From Entry Number";
                GeneralDoubleInput1.GeneralDoubleInput2Label.Content = "To Entry Number";
                GeneralDoubleInput1.Background = backgroundBrush;
                GeneralDoubleInput1.Foreground = foregroundBrush;
                GeneralDoubleInput1.GeneralDoubleInputButton1.Width = 200;
                GeneralDoubleInput1.GeneralDoubleInputButton1.FontSize = 14;
                GeneralDoubleInput1.GeneralDoubleInputButton2.FontSize = 14;
                GeneralDoubleInput1.GeneralDoubleInputButton1.Content = "Delete The Entries";
                GeneralDoubleInput1.GeneralDoubleInputButton2.Content = "Cancel";
                GeneralDoubleInput1.Show();
                GeneralDoubleInput1.GeneralDoubleInputButton1.Click += DeleteRangeOfEntriesClick;
                GeneralDoubleInput1.GeneralDoubleInputButton2.Click += CancelRangeOfEntriesDelete;
                GeneralDoubleInput1.Closing += GeneralDoubleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Deletes a range of entries given in the two boxes. Unlike the other prompts, this one is
        /// closed only after the delete finishes.
        /// </summary>
        private async void DeleteRangeOfEntriesClick(object sender, RoutedEventArgs e)
        {
            string dataInput1, dataInput2;
            long tempFrom, tempTo;
            long entryFrom, entryTo;

            dataInput1 = GeneralDoubleInput1.GeneralDoubleInput1TextBox.Text;
            dataInput2 = GeneralDoubleInput1.GeneralDoubleInput2TextBox.Text;
            try
            {
                tempFrom = Convert.ToInt64(dataInput1);
                tempTo = Convert.ToInt64(dataInput2);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }

            // The bounds are put in ascending order first. For example, From 50 and To 20 delete
            // the range from 20 to 50.
            if(tempFrom > tempTo) { entryFrom = tempTo; entryTo = tempFrom; }
            else { entryFrom = tempFrom; entryTo = tempTo; }

            await Universe2.EntryRangeDelete(entryFrom, entryTo, the_text_window);
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            GeneralDoubleInput1.Close();
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Cancel calls Universe2.CancelEntryRangeSearch before closing the prompt.
        /// </summary>
        private void CancelRangeOfEntriesDelete(object sender, RoutedEventArgs e)
        {
            Universe2.CancelEntryRangeSearch();
            GeneralDoubleInput1.Close();
            EnableEntriesPartOfMenu();
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Advanced delete runs the prompt-driven search in mode 4. On an exception, key_control is
        /// cleared and the menu is re-enabled before returning, so the window does not stay in
        /// command mode.
        /// </summary>
        private async void deleteEntryBySearchClick(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            long entryNumber = 0;
            long entryFrom = 0;
            long entryTo = 0;
            DisableEntriesPartOfMenu();
            MessageBox.Show("Follow the prompts in the main text window......", "Advanced Delete", MessageBoxButton.OK, MessageBoxImage.Information);
            try
            {
                Utilities.key_control = true;
                await Universe2.Search(the_text_window, 4, "", entryNumber, entryFrom, entryTo);
                Utilities.key_control = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Utilities.key_control = false;
                EnableEntriesPartOfMenu();
                return;
            }
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Single-number prompt for exploding an entry.
        /// </summary>
        private void explodeEntryClickFromFormInput(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Explode An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Explode Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Explode Entry";
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += ExplodeEntryWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton2.Click += CloseExplodeEntry_Click;
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        private void CloseExplodeEntry_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        /// <summary>
        /// After a valid number, the prompt closes, a heading line is appended, and
        /// ConnectionGetterFromTextBoxInput runs with the Explode label and the 'x' code. The
        /// implode, flat-track and custom-track handlers repeat this flow with 'i', 'f' and 'c'.
        /// </summary>
        private async void ExplodeEntryWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput;
            long entryNumber = 0;
            dataInput = GeneralSingleInput1.GeneralSingleInputBox.Text;
            try
            {
                entryNumber = Convert.ToInt64(dataInput);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }

            GeneralSingleInput1.Close();
            the_text_window.AppendText($"\nEXPLODING ENTRY NO. {entryNumber}  ");
            await Universe2.ConnectionGetterFromTextBoxInput("Explode", 'x', the_text_window, entryNumber);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Prompt-driven explode, with key_control held during the await. The implode, flat-track
        /// and custom-track variants below differ only in their label and code letter.
        /// </summary>
        private async void explodeEntryClick(object sender, RoutedEventArgs e)
        {
            string connection_type = "Explode";
            DisableEntriesPartOfMenu();
            Utilities.key_control = true;
            await Universe2.ConnectionGetter(connection_type, 'x', the_text_window);
            Utilities.key_control = false;
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Single-number prompt for imploding; its confirm button runs ImplodeEntryWindowClick.
        /// </summary>
        private void implodeEntryClickFromFormInput(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Implode An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Implode Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Implode Entry";
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += ImplodeEntryWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton2.Click += CloseImplodeEntry_Click;
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same flow as ExplodeEntryWindowClick, with the Implode label and the 'i' code.
        /// </summary>
        private async void ImplodeEntryWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput;
            long entryNumber = 0;
            dataInput = GeneralSingleInput1.GeneralSingleInputBox.Text;
            try
            {
                entryNumber = Convert.ToInt64(dataInput);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }

            GeneralSingleInput1.Close();
            the_text_window.AppendText($"\nIMPLODING ENTRY NO. {entryNumber}  ");
            await Universe2.ConnectionGetterFromTextBoxInput("Implode", 'i', the_text_window, entryNumber);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void CloseImplodeEntry_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        private async void implodeEntryClick(object sender, RoutedEventArgs e)
        {
            string connection_type = "Implode";
            DisableEntriesPartOfMenu();
            Utilities.key_control = true;
            await Universe2.ConnectionGetter(connection_type, 'i', the_text_window);
            Utilities.key_control = false;
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void flatTrackEntryClickFromFormInput(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Flat-Track An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Flat-Track Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Flat-Track Entry";
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += flatTrackEntryWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton2.Click += CloseFlatTrack_Click;
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Flat-track counterpart of the explode flow, using the 'f' code.
        /// </summary>
        private async void flatTrackEntryWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput;
            long entryNumber = 0;
            dataInput = GeneralSingleInput1.GeneralSingleInputBox.Text;
            try
            {
                entryNumber = Convert.ToInt64(dataInput);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }

            GeneralSingleInput1.Close();
            the_text_window.AppendText($"\nFLAT-TRACKING ENTRY NO. {entryNumber}  ");
            await Universe2.ConnectionGetterFromTextBoxInput("Flat-Track", 'f', the_text_window, entryNumber);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void CloseFlatTrack_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        private async void flatTrackEntryClick(object sender, RoutedEventArgs e)
        {
            string connection_type = "Flat Track";
            DisableEntriesPartOfMenu();
            Utilities.key_control = true;
            await Universe2.ConnectionGetter(connection_type, 'f', the_text_window);
            Utilities.key_control = false;
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Custom-track prompt, with a wider confirm button for its longer label.
        /// </summary>
        private void customTrackEntryClickFromFormInput(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            GeneralSingleInput1 = new GeneralSingleInput();
            try
            {
                GeneralSingleInput1.Owner = this;
                GeneralSingleInput1.Width = 500;
                GeneralSingleInput1.Height = 500;
                GeneralSingleInput1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                GeneralSingleInput1.Title = "Custom-Track An Entry";
                GeneralSingleInput1.GeneralSingleInputLabel.Content = "Custom-Track Entry Number:";
                GeneralSingleInput1.Background = backgroundBrush;
                GeneralSingleInput1.Foreground = foregroundBrush;
                GeneralSingleInput1.GeneralSingleInputButton1.Width = 200;
                GeneralSingleInput1.GeneralSingleInputButton1.Content = "Custom-Track Entry";
                GeneralSingleInput1.GeneralSingleInputButton2.Content = "Cancel";
                GeneralSingleInput1.Show();
                GeneralSingleInput1.GeneralSingleInputButton1.Click += customTrackEntryWindowClick;
                GeneralSingleInput1.GeneralSingleInputButton2.Click += CloseCustomTrack_Click;
                GeneralSingleInput1.Closing += GeneralSingleInputWindowClosing;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Custom-track counterpart of the explode flow, using the 'c' code.
        /// </summary>
        private async void customTrackEntryWindowClick(object sender, RoutedEventArgs e)
        {
            string dataInput;
            long entryNumber = 0;
            dataInput = GeneralSingleInput1.GeneralSingleInputBox.Text;
            try
            {
                entryNumber = Convert.ToInt64(dataInput);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid Entry Number was Entered. Retry......", "Invalid Entry", MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Handled = true;
                return;
            }

            GeneralSingleInput1.Close();
            the_text_window.AppendText($"\nCUSTOM-TRACKING ENTRY NO. {entryNumber}  ");
            await Universe2.ConnectionGetterFromTextBoxInput("Custom-Track", 'c', the_text_window, entryNumber);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void CloseCustomTrack_Click(object sender, RoutedEventArgs e)
        {
            GeneralSingleInput1.Close();
            EnableEntriesPartOfMenu();
        }

        private async void customTrackEntryClick(object sender, RoutedEventArgs e)
        {
            string connection_type = "Custom Track";
            DisableEntriesPartOfMenu();
            Utilities.key_control = true;
            await Universe2.ConnectionGetter(connection_type, 'c', the_text_window);
            Utilities.key_control = false;
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Imports a CSV file into the open universe through Universe2.ImportData_IV. key_control
        /// is held during the await so that Enter presses reach the command processor.
        /// </summary>
        private async void importDataClick(object sender, RoutedEventArgs e)
        {
            if (_isReadOnly) { ShowReaderModeDialog(); return; }
            DisableEntriesPartOfMenu();
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "csv files (*.csv)|*.csv"; // Filter files by extension 
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    string importFile = dlg.FileName;
                    Utilities.key_control = true;
                    await Universe2.ImportData_IV(importFile, the_text_window);
                    Utilities.key_control = false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Every failure path clears the Enter routing and re-enables the menu before
                    // returning, since the normal path at the end is skipped.
                    MessageBox.Show($"Access denied by Operating System because of I/O Error or Security Error. Details: {ex}", "Data Import Aborted", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    // FileNotFoundException derives from IOException, so its catch has to come
                    // before the IOException catch for this message to be reached.
                    MessageBox.Show($"File not found problem. Details: {ex}", "Data Import Aborted", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
                catch (System.IO.IOException ex)
                {
                    MessageBox.Show($"I/O Error Occurred. Details: {ex}", "Data Import Aborted", MessageBoxButton.OK, MessageBoxImage.Information);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"General Acces Abort. Details: {ex}", "Data Import Aborted", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
            }
            else { MessageBox.Show("Import Data function cancelled....", "Cancel Import", MessageBoxButton.OK, MessageBoxImage.Warning); EnableEntriesPartOfMenu(); return; }

            // Reached only after a successful import; the cancel and failure paths re-enable the
            // menu themselves.
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Exports search results to a CSV file. The chosen path is passed to Universe2.Search in
        /// mode 1, and the user then answers the search prompts in the main text window.
        /// </summary>
        private async void exportDataClick(object sender, RoutedEventArgs e)
        {
            long dummy1 = 0, dummy2 = 0, dummy3 = 0;
            string file_path_and_name;
            DisableEntriesPartOfMenu();
            MessageBoxResult result = MessageBox.Show("Enter export file name and export file storage location in the next dialog box.....", "Instructions", MessageBoxButton.OKCancel, MessageBoxImage.Information);
            if (result == MessageBoxResult.Cancel) { EnableEntriesPartOfMenu(); return; }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Export Files (*.csv)|*.csv"; // Filter files by extension 
            if (dlg.ShowDialog() == true)
            {
                try
                {
                    file_path_and_name = dlg.FileName;
                    the_text_window.AppendText("\n\nExport File " + System.IO.Path.GetFileName(file_path_and_name) + " will be created as the output of an Entry Search......\n\n");
                    // A one-second pause keeps the announcement visible before the prompt-driven
                    // search starts writing.
                    await Task.Delay(1000);
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);
                    Utilities.key_control = true;
                    await Universe2.Search(the_text_window, 1, file_path_and_name, dummy1, dummy2, dummy3);
                    Utilities.key_control = false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    MessageBox.Show($"Access denied by Operating System because of I/O Error or Security Error. Details: {ex}", "Data Import Aborted", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    MessageBox.Show($"File not found problem. Details: {ex}", "Data Export Aborted", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
                catch (System.IO.IOException ex)
                {
                    MessageBox.Show($"I/O Error Occurred. Details: {ex}", "Data Export Aborted", MessageBoxButton.OK, MessageBoxImage.Information);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"General Acces Abort. Details: {ex}", "Data Export Aborted", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Utilities.key_control = false; EnableEntriesPartOfMenu(); return;
                }
            }
            else { MessageBox.Show("Export Data function cancelled....", "Cancel Export", MessageBoxButton.OK, MessageBoxImage.Warning); EnableEntriesPartOfMenu(); return; }
            // file_path_and_name is assigned on every path that reaches this line, because each
            // catch and the cancel branch return early.
            the_text_window.AppendText("\n\nExport File " + System.IO.Path.GetFileName(file_path_and_name) + " created. Done. \n\n");
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        private void aboutClick(object sender, RoutedEventArgs e)
        {
            var appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string appVersionString = $"{appVersion.Major}.{appVersion.Minor}.{appVersion.Build}";
            MessageBox.Show("Lansabex Version " + appVersionString + ".  emergentinfo.example", "About Lansabex", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Opens the purchase page in the default browser through the shell.
        /// </summary>
        private void purchaseLicenseClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "https://buy.stripe.com/YOUR_PAYMENT_LINK_ID",
                UseShellExecute = true
            });
        }

        /// <summary>
        /// The key dialog is modal, and a cancelled dialog or a blank key ends the method here. A
        /// successful activation clears read-only mode and the trial count and enables the menu
        /// items. A failed one leaves the state unchanged and shows a warning.
        /// </summary>
        private async void enterLicenseKeyClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var dialog = new LicenseDialog();
            dialog.Owner = this;
            if (dialog.ShowDialog() != true) return;

            string key = dialog.LicenseKey;
            if (string.IsNullOrWhiteSpace(key)) return;

            bool success = await LicenseManager.ActivateAsync(key);
            if (success)
            {
                _isReadOnly = false;
                _daysLeft = 0;
                EnableEntriesPartOfMenu();
                System.Windows.MessageBox.Show(
                    "Thank you! Lansabex has been successfully activated.",
                    "Activated",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show(
                    "That license key could not be validated. " +
                    "Please check the key and try again, or " +
                    "email support@emergentinfo.example",
                    "Activation Failed",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
            }
        }
        
        /// <summary>
        /// Saves the whole history text to a chosen file. The text is read before the dialog opens,
        /// File.WriteAllText replaces any existing file of that name, and errors are shown rather
        /// than rethrown.
        /// </summary>
        private void saveHistoryClick(object sender, RoutedEventArgs e)
        {
            SaveFileDialog save_file_History = new SaveFileDialog();
            save_file_History.Filter = "Text Files(*.txt)|*.txt|All(*.*)|*";
            string tempHistory = the_text_window.Text;
            try
            {
                if (save_file_History.ShowDialog() == true) System.IO.File.WriteAllText(save_file_History.FileName, tempHistory);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Save History Issue: " + ex.Message);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Copies the open universe's file to a new path, overwriting any file already there.
        /// Cancelling either dialog skips the copy. A copy error is reported, and the menu is
        /// re-enabled in every case.
        /// </summary>
        private void makeCopyClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            CloseChildWindows();
            MessageBoxResult result = MessageBox.Show("Enter the name of the new Universe file to copy the currently-open Universe file to, in the next dialog box.....", "Instructions", MessageBoxButton.OKCancel, MessageBoxImage.Information);
            if (result != MessageBoxResult.Cancel)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Universe Files (*.daj)|*.daj"; // Filter files by extension 
                if (dlg.ShowDialog() == true)
                {
                    string target_universe_file_path_name = dlg.FileName;
                    the_text_window.AppendText($"\n\nCopying the currently-open Universe file {Universe2.FilePathAndName} to\n a new Universe file:  {target_universe_file_path_name}.....\n\n");
                    try
                    {
                        System.IO.File.Copy(Universe2.FilePathAndName, target_universe_file_path_name, true);  // true to overwrite
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Copy operation aborted: " + ex.Message);
                    }
                    the_text_window.Focus();
                    the_text_window.Select(the_text_window.Text.Length, 0);
                }
            }
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Defrag runs synchronously on DefragUniverse with Universe2 passed by ref, so Universe2
        /// may refer to a different object afterward. A result of 0 is reported as completed and
        /// any other value as aborted.
        /// </summary>
        private void defragTheUniverseClick(object sender, RoutedEventArgs e)
        {
            DisableEntriesPartOfMenu();
            short defragResult = DefragUniverse.Defrag(ref Universe2, the_text_window);
            the_text_window.AppendText(defragResult == 0 ? "DeFrag operation completed.....\n" : "DeFrag operation aborted.....\n");
            the_text_window.Focus();
            the_text_window.Select(the_text_window.Text.Length, 0);
            EnableEntriesPartOfMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Switches the menu back to the universe-only items and closes the stream Universe2 holds.
        /// </summary>
        private void quitEntriesMenuClick(object sender, RoutedEventArgs e)
        {
            EraseEntriesMenu();
            CreateUniverseMenu();
            Universe2.stream_close_free_up();
            e.Handled = true;
        }

        /// <summary>
        /// Removes the entry items from the top-level menu bar collection.
        /// </summary>
        private void EraseEntriesMenu()
        {
            TheMainMenu.Items.Remove(clearScreen);
            TheMainMenu.Items.Remove(gotoEntry);
            TheMainMenu.Items.Remove(getEntries);
            TheMainMenu.Items.Remove(printAnEntry);
            TheMainMenu.Items.Remove(addEntry);
            TheMainMenu.Items.Remove(editEntry);
            TheMainMenu.Items.Remove(deleteEntry);
            TheMainMenu.Items.Remove(printAllEntries);
            TheMainMenu.Items.Remove(printAllEntries2);
            TheMainMenu.Items.Remove(printLast10ModifiedEntries);
            TheMainMenu.Items.Remove(printLastXEntries);
            TheMainMenu.Items.Remove(searchEntries);
            TheMainMenu.Items.Remove(fastFindSearch);
            TheMainMenu.Items.Remove(replaceEntry);
            TheMainMenu.Items.Remove(explodeEntry);
            TheMainMenu.Items.Remove(implodeEntry);
            TheMainMenu.Items.Remove(flatTrackEntry);
            TheMainMenu.Items.Remove(customTrackEntry);
            TheMainMenu.Items.Remove(importData);
            TheMainMenu.Items.Remove(exportData);
            TheMainMenu.Items.Remove(showDeletedEntries);
            TheMainMenu.Items.Remove(defragTheUniverse);
            TheMainMenu.Items.Remove(quitEntriesMenu);
        }

        /// <summary>
        /// Sends a released Enter key to the command processor only while a prompt-driven operation
        /// has set key_control. Other keys, and Enter at other times, pass through without action.
        /// </summary>
        private async void on_key_up(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Utilities.key_control == true && e.Key == System.Windows.Input.Key.Enter)
            {
                CommandProcessor.TheCommandProcessor(the_text_window);
                // command_line_handled is set after every command line, for the prompt-driven code
                // to read.
                Utilities.command_line_handled = true;
            }
        }
    }
}
