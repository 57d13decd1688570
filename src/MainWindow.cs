/*
 * Downloads one-minute time-frame candles for a single security or for a saved list of securities,
 * and writes them to a local market-data folder through a StorageRegistry. Window_Loaded fills the
 * source lists and builds the registry. When command-line arguments are present, it copies them
 * into the controls, runs the save handler at once and lets that handler close the window.
 * SaveBinDataButton_Click picks the securities; DownloadHistoryCandles and GetHistoryCandles then
 * fetch one candle set per security from Finam while moving the progress bar, and the sets are
 * saved by index. Lists live as XML files under MultibootSource beside the executable, and a
 * single security not yet listed is appended to its list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using Ecng.Xaml;
using StockSharp.Algo;
using StockSharp.Algo.Candles;
using StockSharp.Algo.History.Russian.Finam;
using StockSharp.Algo.Storages;
using StockSharp.BusinessEntities;
using StockSharp.Messages;
using Enumeration = BinDataLoader.Enumeration;
using Multiboot = BinDataLoader.Multiboot;

namespace BinDataLoader
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created at window load over the path shown in the storage label; choosing a new folder
        /// later gives it a drive over that folder, so later saves go there.
        /// </summary>
        private StorageRegistry _storageRegistry;

        /// <summary>
        /// Holds every token from Environment.GetCommandLineArgs, including the executable path at
        /// index 0. Parsing therefore starts at index 1, and a length of 1 means no arguments were
        /// given.
        /// </summary>
        private string[] rawArgs;

        /// <summary>
        /// Parsed values keyed by argument, filled by IsGetArg during the loop in Window_Loaded and
        /// read once afterwards to set the controls.
        /// </summary>
        private Dictionary<Enumeration.KeyArg, string> args;

        /// <summary>
        /// Candle period used both for downloading and for choosing the candle storage; every
        /// assignment in this class sets it to one minute.
        /// </summary>
        private TimeSpan candleTimeFrame;

        public MainWindow()
        {
            InitializeComponent();
            Title = "Bin Data Loader " + Assembly.GetExecutingAssembly().GetName().Version;
            candleTimeFrame = TimeSpan.FromMinutes(1.0);
            rawArgs = Environment.GetCommandLineArgs();
            args = new Dictionary<Enumeration.KeyArg, string>();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HistorySourceComboBox.Items.Add(HistorySource.Finam);
            HistorySourceComboBox.Items.Add(HistorySource.FinViz);
            HistorySourceComboBox.Items.Add(HistorySource.GoogleFinance);
            HistorySourceComboBox.Items.Add(HistorySource.Quandl);
            HistorySourceComboBox.Items.Add(HistorySource.Xignite);
            HistorySourceComboBox.Items.Add(HistorySource.YahooFinance);
            HistorySourceComboBox.SelectedIndex = 0;
            SecuritySourceComboBox.Items.Add("stocks.xml");
            SecuritySourceComboBox.Items.Add("futures.xml");
            SecuritySourceComboBox.SelectedIndex = 0;
            this.GuiAsync(() => BinStoragePathLabel.Content = "F:\\HistoricalData\\");
            _storageRegistry = new StorageRegistry
            {
                DefaultDrive = new LocalMarketDataDrive((string)BinStoragePathLabel.Content)
            };
            // Only the executable path means interactive mode: the pickers get default dates and
            // the user starts the save. Any argument switches to the automated run in the else
            // branch.
            if (rawArgs.Length == 1)
            {
                StartDatePicker.SelectedDate = new DateTime(2017, 4, 1);
                EndDatePicker.SelectedDate = new DateTime(2017, 4, 7);
                UseMultibootMenuItem.IsChecked = false;
            }
            else
            {
                Dictionary<Enumeration.TimeFrame, int> paramDateTime;
                Enumeration.TestType testType = Enumeration.TestType.Candle;
                List<Enumeration.KeyArg> keyArgs = new List<Enumeration.KeyArg>
                {
                    Enumeration.KeyArg.Security,
                    Enumeration.KeyArg.From,
                    Enumeration.KeyArg.To,
                    Enumeration.KeyArg.TestType,
                    Enumeration.KeyArg.TimeFrame
                };
                // Each pass tries every key at the current index, and a matching key consumes its
                // token and the value, because GetArg moves i by 2. The next key is then tried at
                // the new index, and the i-- after a match offsets the loop's i++. Example: "app
                // -security SBER@TQBR -from 2017,4,1" matches Security at 1 (i becomes 3), then
                // From at 3 (i becomes 5). At 5 nothing matches because no token follows, so the
                // loop ends. Unknown tokens move i by one.
                for (int i = 1; i <= rawArgs.Length; i++)
                {
                    bool isArgFound = false;
                    foreach (Enumeration.KeyArg keyArg in keyArgs)
                    {
                        if (IsGetArg(keyArg, rawArgs, ref i) && !isArgFound)
                            isArgFound = true;
                    }
                    if (isArgFound)
                        i--;
                }
                foreach (KeyValuePair<Enumeration.KeyArg, string> arg in args)
                {
                    switch (arg.Key)
                    {
                        case Enumeration.KeyArg.Security:
                            SecurityTextBox.Text = arg.Value;
                            break;
                        case Enumeration.KeyArg.From:
                            // A value such as "2017,4,7" splits into three parts, which
                            // GetParamDateTime turns into year 2017, month 4 and day 7.
                            paramDateTime = GetParamDateTime(arg.Value.Split(','));
                            StartDatePicker.SelectedDate = new DateTime(paramDateTime[Enumeration.TimeFrame.Year], paramDateTime[Enumeration.TimeFrame.Month], paramDateTime[Enumeration.TimeFrame.Day]);
                            break;
                        case Enumeration.KeyArg.To:
                            paramDateTime = GetParamDateTime(arg.Value.Split(','));
                            EndDatePicker.SelectedDate = new DateTime(paramDateTime[Enumeration.TimeFrame.Year], paramDateTime[Enumeration.TimeFrame.Month], paramDateTime[Enumeration.TimeFrame.Day]);
                            break;
                        case Enumeration.KeyArg.TestType:
                            // Only the text "Candle" is recognised, and that is also the starting
                            // value, so testType stays Candle whatever this value is.
                            if (arg.Value == Enumeration.TestType.Candle.ToString())
                                testType = Enumeration.TestType.Candle;
                            break;
                        case Enumeration.KeyArg.TimeFrame:
                            // The argument's value is not read; with a Candle test the frame is
                            // set to one minute.
                            if (testType == Enumeration.TestType.Candle)
                                candleTimeFrame = TimeSpan.FromMinutes(1.0);
                            break;
                    }
                }
                // Command-line runs take the single-security branch of the save handler, which
                // closes the window afterwards because the event passed on is Loaded.
                UseMultibootMenuItem.IsChecked = false;
                SaveBinDataButton_Click(sender, e);
            }
        }

        /// <summary>
        /// Each part goes through Convert.ToInt16. A part outside -32768..32767 throws
        /// OverflowException, a non-number throws FormatException and a missing part throws
        /// IndexOutOfRangeException. The DateTime built from the result later rejects an invalid
        /// month or day.
        /// </summary>
        private Dictionary<Enumeration.TimeFrame, int> GetParamDateTime(string[] rawDate)
        {
            return new Dictionary<Enumeration.TimeFrame, int>
            {
                [Enumeration.TimeFrame.Year] = Convert.ToInt16(rawDate[0]),
                [Enumeration.TimeFrame.Month] = Convert.ToInt16(rawDate[1]),
                [Enumeration.TimeFrame.Day] = Convert.ToInt16(rawDate[2])
            };
        }

        private void SetAdditionalTestArgument(Enumeration.TestType testType)
        {
            switch (testType)
            {
                case Enumeration.TestType.Candle:
                    break;
                case Enumeration.TestType.Tick:
                    break;
                case Enumeration.TestType.Depth:
                    break;
                case Enumeration.TestType.Level1:
                    break;
                case Enumeration.TestType.OrderLog:
                    break;
                case Enumeration.TestType.CandleAndDepth:
                    break;
                case Enumeration.TestType.TickAndDepth:
                    break;
                default:
                    throw new Exception("Unknown test type");
            }
        }

        /// <summary>
        /// Returns the token after "-key" and advances i past the pair. A key given as the last
        /// token has no value and is skipped like an unrecognised one.
        /// </summary>
        private string GetArg(string keyArg, string[] rawArgs, ref int i)
        {
            // Needs the key at i and a value at i + 1; this also keeps the caller's loop from
            // reading past the array when i reaches rawArgs.Length.
            if (i + 1 >= rawArgs.Length)
                return null;
            // The comparison is exact and case-sensitive, so "-Security" does not match.
            if (rawArgs[i] == "-" + keyArg)
            {
                i++;
                string result = rawArgs[i];
                i++;
                return result;
            }
            return null;
        }

        private bool IsGetArg(Enumeration.KeyArg keyArg, string[] rawArgs, ref int i)
        {
            // A key already stored is not looked for again, so when a key appears twice the first
            // value wins and the later occurrence falls through as unknown tokens.
            if (!args.ContainsKey(keyArg))
            {
                // The key text is "-" plus the lower-cased enum name: -security, -from, -to,
                // -testtype and -timeframe.
                string value = GetArg(keyArg.ToString().ToLower(), rawArgs, ref i);
                if (value != null)
                {
                    args.Add(keyArg, value);
                    return true;
                }
            }
            return false;
        }

        private void WriteMultibootList(string xmlPath, List<Multiboot.Stock> securities)
        {
            // Resolved against the executable's folder, where ReadMultibootList reads the list.
            xmlPath = GetBinDataLoaderDirectory(Process.GetCurrentProcess().MainModule.FileName.Split('\\')) + xmlPath;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Multiboot.Stock>));
            if (!File.Exists(xmlPath))
                File.Create(xmlPath).Close();
            // append: false replaces the whole file with the given list in UTF-16
            // (Encoding.Unicode). Earlier entries survive only because the caller read them into
            // this list and extended it.
            using (StreamWriter textWriter = new StreamWriter(xmlPath, append: false, Encoding.Unicode))
            {
                xmlSerializer.Serialize(textWriter, securities);
            }
        }

        private bool IsUpdateMultibootList(string xmlPath, string newSecurityId, ref List<Multiboot.Stock> securities)
        {
            // An empty id is never added, and this early return leaves securities as the caller
            // passed it. Otherwise securities is replaced with the list on disk, so the caller can
            // append to it and write it back.
            if (newSecurityId == "")
                return false;
            securities = ReadMultibootList(xmlPath);
            foreach (Multiboot.Stock security in securities)
            {
                // Id comparison is exact, and the id stored is the full text box text such as
                // "SBER@TQBR". The same security typed with different letter case therefore gets a
                // second entry.
                if (security.Id == newSecurityId)
                    return false;
            }
            return true;
        }

        private List<Multiboot.Stock> ReadMultibootList(string multibootXmlPath)
        {
            string binDataLoaderDirectory = GetBinDataLoaderDirectory(Process.GetCurrentProcess().MainModule.FileName.Split('\\'));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Multiboot.Stock>));
            // A missing list is first created holding an empty serialized list, so the deserialize
            // below reads valid XML and returns an empty list. File.Create does not create
            // folders, so the MultibootSource folder for the history source must already exist.
            if (!File.Exists(binDataLoaderDirectory + multibootXmlPath))
            {
                File.Create(binDataLoaderDirectory + multibootXmlPath).Close();
                using (StreamWriter textWriter = new StreamWriter(binDataLoaderDirectory + multibootXmlPath, append: false, Encoding.Unicode))
                {
                    xmlSerializer.Serialize(textWriter, new List<Multiboot.Stock>());
                }
            }
            using (StreamReader textReader = new StreamReader(binDataLoaderDirectory + multibootXmlPath))
            {
                return (List<Multiboot.Stock>)xmlSerializer.Deserialize(textReader);
            }
        }

        private string GetBinDataLoaderDirectory(string[] binDataLoaderPath)
        {
            string directory = "";
            // Rebuilds the executable's folder from the split path, keeping a trailing backslash.
            // Example: "C:\Tools\BinDataLoader.exe" splits into "C:", "Tools" and
            // "BinDataLoader.exe", giving "C:\Tools\". Matching is exact, so a renamed executable
            // reaches the throw.
            for (int i = 0; i < binDataLoaderPath.Length; i++)
            {
                if (binDataLoaderPath[i] == "BinDataLoader.exe" || binDataLoaderPath[i] == "BinDataLoader.vshost.exe")
                    return directory;
                directory = directory + binDataLoaderPath[i] + "\\";
            }
            throw new Exception("BinDataLoader.exe not found");
        }

        private void OpenBinStorageButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(BinStoragePathLabel.Content.ToString());
        }

        private void HistorySourceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both selection handlers refresh the open-list button's caption, which
            // OpenMultibootFileButton_Click turns back into a file path.
            UseMultibootMenuItem_Checked(sender, e);
        }

        private void SecuritySourceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UseMultibootMenuItem_Checked(sender, e);
        }

        private void SaveBinDataButton_Click(object sender, RoutedEventArgs e)
        {
            List<Security> securities = new List<Security>();
            List<Multiboot.Stock> stocks = new List<Multiboot.Stock>();
            // Relative list path, e.g. "MultibootSource\Finam\stocks.xml", resolved against the
            // executable's folder by ReadMultibootList and WriteMultibootList.
            string multibootXmlPath = "MultibootSource\\" + HistorySourceComboBox.SelectedItem + "\\" + SecuritySourceComboBox.SelectedItem;
            if (UseMultibootMenuItem.IsChecked)
            {
                stocks = ReadMultibootList(multibootXmlPath);
                foreach (Multiboot.Stock item in stocks)
                {
                    securities.Add(GetSecurity(item));
                }
                // .Value on a picker throws InvalidOperationException when no date is selected. A
                // null result means the history source is not handled, and nothing is saved.
                List<IEnumerable<TimeFrameCandleMessage>> candles = DownloadHistoryCandles((HistorySource)HistorySourceComboBox.SelectedItem, securities, Enumeration.CandleType.TimeFrame, candleTimeFrame, StartDatePicker.SelectedDate.Value, EndDatePicker.SelectedDate.Value, BootMode.Milti);
                if (candles == null)
                    return;
                // Candle sets are matched to instruments by index. GetHistoryCandles gives null for
                // an instrument whose download throws, so nothing is saved for it.
                for (int i = 0; i < securities.Count; i++)
                {
                    Security security = securities[i];
                    if (candles[i] == null)
                        continue;
                    // Each set goes into the TimeFrameCandle storage for its security and
                    // candleTimeFrame, under the registry's current drive.
                    _storageRegistry.GetCandleStorage(typeof(TimeFrameCandle), security, candleTimeFrame).Save(candles[i]);
                }
                MessageBox.Show("Все инструменты сохранёны в " + HistorySourceComboBox.SelectedItem + "\\" + SecuritySourceComboBox.SelectedItem, "Сохранение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // The whole text, e.g. "SBER@TQBR", becomes the Id, and the part after '@' picks
                // the board. Text without '@' throws IndexOutOfRangeException in GetSecurity.
                Security security = GetSecurity(SecurityTextBox.Text.Split('@'));
                securities.Add(security);
                List<IEnumerable<TimeFrameCandleMessage>> candles = DownloadHistoryCandles((HistorySource)HistorySourceComboBox.SelectedItem, securities, Enumeration.CandleType.TimeFrame, candleTimeFrame, StartDatePicker.SelectedDate.Value, EndDatePicker.SelectedDate.Value, BootMode.Single);
                // Also stops when the one download failed, so no list update or window close
                // happens then.
                if (candles == null || candles[0] == null)
                    return;
                _storageRegistry.GetCandleStorage(typeof(TimeFrameCandle), securities[0], candleTimeFrame).Save(candles[0]);
                MessageBox.Show($"Инструмент {securities[0]} c таймфеймом {candleTimeFrame} сохранен в Bin Storage", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // On true, stocks holds the list read from disk, and the new entry is appended to
                // it before writing.
                if (IsUpdateMultibootList(multibootXmlPath, SecurityTextBox.Text, ref stocks))
                {
                    string securityNameText = null;
                    // The name dialog is shown again until it is confirmed; cancelling only
                    // reopens it, so the new entry always gets a name.
                    while (true)
                    {
                        SecurityNameWindow securityNameWindow = new SecurityNameWindow();
                        securityNameWindow.WarningGroupBox.Content = "This security is not added to " + HistorySourceComboBox.SelectedItem + "\\" + SecuritySourceComboBox.SelectedItem + ". Set the security name.";
                        if (securityNameWindow.ShowDialog() == true)
                        {
                            securityNameText = securityNameWindow.SecurityNameTextBox.Text;
                            break;
                        }
                    }
                    // The board is saved as its ToString text. When the list is read back,
                    // GetSecurity uses its first space-separated word, which must be one
                    // GetExchangeBoard accepts.
                    stocks.Add(new Multiboot.Stock(securityNameText, security.Id, security.Board.ToString()));
                    WriteMultibootList(multibootXmlPath, stocks);
                    MessageBox.Show("Инструмент с id " + SecurityTextBox.Text + " сохранён в Source\\Security.xml", "Сохранение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                // This is true only when called from Window_Loaded in a command-line run, so the
                // program exits after the save; a button click passes its Click event instead.
                if (e.RoutedEvent.Name == "Loaded")
                    Close();
            }
        }

        private List<IEnumerable<TimeFrameCandleMessage>> DownloadHistoryCandles(HistorySource historySource, List<Security> securities, Enumeration.CandleType candleType, TimeSpan timeFrame, DateTime from, DateTime to, BootMode bootMode, bool isSaveRequestedData = false)
        {
            // Only Finam is handled. For any other source the user is told, and callers get null,
            // which they treat as nothing to save.
            if (historySource != HistorySource.Finam)
            {
                MessageBox.Show($"History Source {historySource} is unknown", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
            // A new Finam source with in-memory id and exchange stores is built on every call.
            return GetHistoryCandles(new FinamHistorySource(new InMemoryNativeIdStorage(), new InMemoryExchangeInfoProvider()), new FinamSecurityStorage(new Security()), securities, timeFrame, from, to, bootMode, LoadingProgressBar, isSaveRequestedData);
        }

        private List<IEnumerable<TimeFrameCandleMessage>> GetHistoryCandles(FinamHistorySource historySource, FinamSecurityStorage securityStorage, List<Security> securities, TimeSpan timeFrame, DateTime from, DateTime to, BootMode bootMode, ProgressBar loadingProgressBar, bool isSaveRequestedData)
        {
            // step counts Refresh callbacks; each callback passes the current value on and then
            // increments it.
            int step = 1;
            Security criteria = new Security();
            List<IEnumerable<TimeFrameCandleMessage>> candles = new List<IEnumerable<TimeFrameCandleMessage>>();
            // Both calls from SaveBinDataButton_Click leave this flag false, so no dump folder is
            // set there.
            if (isSaveRequestedData)
                historySource.DumpFolder = "HistoryData";
            // Dispatcher.Invoke runs each update on the UI thread and waits for it; the label
            // shows the bar value followed by "%".
            LoadingProgressBar.Dispatcher.Invoke(() => LoadingProgressBar.Value = LoadingProgressBar.Minimum, DispatcherPriority.Background);
            LoadingLabel.Dispatcher.Invoke(() => LoadingLabel.Content = LoadingProgressBar.Value + "%", DispatcherPriority.Background);
            switch (bootMode)
            {
                case BootMode.Single:
                    {
                        bool hasSecurityDownloaded = false;
                        // Refresh is given an empty criteria Security. The callback sets
                        // hasSecurityDownloaded to true once a loaded security equals the target,
                        // and the last delegate returns that flag.
                        historySource.Refresh(securityStorage, criteria, (Security loadedSecurity) => hasSecurityDownloaded = IsUpdateLoadingProgressBar(loadedSecurity, securities[0], step++), () => hasSecurityDownloaded);
                        break;
                    }
                case BootMode.Milti:
                    // In Milti mode the last delegate always returns false, and each callback only
                    // feeds the progress update.
                    historySource.Refresh(securityStorage, criteria, delegate (Security loadedSecurity)
                    {
                        UpdateLoadingProgressBar(loadedSecurity, step++);
                    }, () => false);
                    break;
                default:
                    throw new Exception("Unknown bootMode");
            }
            // One entry per security, in the input's order; a failure is reported and its entry is
            // null.
            for (int i = 0; i < securities.Count; i++)
            {
                Security security = securities[i];
                try
                {
                    candles.Add(historySource.GetCandles(security, timeFrame, from, to));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Ошибка загрузки инструмента " + security + " (" + ex.Message + ")");
                    candles.Add(null);
                }
            }
            // The bar is set to its maximum after all downloads, whether or not any of them
            // failed.
            LoadingProgressBar.Dispatcher.Invoke(() => LoadingProgressBar.Value = LoadingProgressBar.Maximum, DispatcherPriority.Background);
            LoadingLabel.Dispatcher.Invoke(() => LoadingLabel.Content = LoadingProgressBar.Value + "%", DispatcherPriority.Background);
            return candles;
        }

        private Security GetSecurity(Multiboot.Stock stock)
        {
            Security security = new Security
            {
                Id = stock.Id
            };
            // Only the first space-separated word of Board is used, e.g. "TQBR x" gives "TQBR". An
            // empty Board yields an empty word, which GetExchangeBoard rejects by throwing.
            security.Board = GetExchangeBoard(stock.Board.Split(' ')[0]);
            return security;
        }

        private Security GetSecurity(string[] securityText)
        {
            // The Id comes from SecurityTextBox rather than from securityText, so the board suffix
            // stays part of the id.
            return new Security
            {
                Id = SecurityTextBox.Text,
                Board = GetExchangeBoard(securityText[1])
            };
        }

        private ExchangeBoard GetExchangeBoard(string board)
        {
            // Matching is exact and case-sensitive: MICEX and TQBR both map to Micex, FORTS maps
            // to Forts, and anything else throws.
            switch (board)
            {
                case "MICEX":
                case "TQBR":
                    return ExchangeBoard.Micex;
                case "FORTS":
                    return ExchangeBoard.Forts;
                default:
                    throw new Exception("Unknown exchange board");
            }
        }

        private void UpdateLoadingProgressBar(Security loadedSecurity, int step)
        {
            // Advances the bar by one unit every 150 callbacks. Steps 150, 300 and 450 each add 1,
            // so 450 loaded securities move it by 3.
            if (step % 150 == 0)
            {
                LoadingProgressBar.Dispatcher.Invoke(() => LoadingProgressBar.Value += 1.0, DispatcherPriority.Background);
                LoadingLabel.Dispatcher.Invoke(() => LoadingLabel.Content = LoadingProgressBar.Value.ToString() + "%", DispatcherPriority.Background);
            }
        }

        private bool IsUpdateLoadingProgressBar(Security loadedSecurity, Security security, int step)
        {
            // A match returns true without moving the bar, and GetHistoryCandles stores that as
            // its found flag.
            if (loadedSecurity == security)
                return true;
            UpdateLoadingProgressBar(loadedSecurity, step);
            return false;
        }

        private void OpenMultibootFileButton_Click(object sender, RoutedEventArgs e)
        {
            // The caption set by UseMultibootMenuItem_Checked, e.g. "Open Finam\stocks.xml", is
            // appended to the executable's folder, and "Open " becomes "MultibootSource\". This
            // gives the same path the save handler reads.
            string fullPath = GetBinDataLoaderDirectory(Process.GetCurrentProcess().MainModule.FileName.Split('\\')) + OpenMultibootFileButton.Content;
            fullPath = fullPath.Replace("Open ", "MultibootSource\\");
            Process.Start(fullPath);
        }

        private void SetBinStoragePathMenuItem_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = SetBinStoragePathMenuItem.Header.ToString();
                System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // The label keeps a trailing backslash like the startup path, and the new
                    // drive is built from that label text.
                    this.GuiAsync(() => BinStoragePathLabel.Content = dialog.SelectedPath + "\\");
                    _storageRegistry.DefaultDrive = new LocalMarketDataDrive((string)BinStoragePathLabel.Content);
                }
            }
        }

        private void UseMultibootMenuItem_Checked(object sender, RoutedEventArgs e)
        {
            // Any NullReferenceException while setting the caption is ignored, leaving the old
            // caption; a null SelectedItem alone just concatenates as empty text.
            try
            {
                OpenMultibootFileButton.Content = "Open " + HistorySourceComboBox.SelectedItem + "\\" + SecuritySourceComboBox.SelectedItem;
            }
            catch (NullReferenceException)
            {
            }
        }
    }
}
