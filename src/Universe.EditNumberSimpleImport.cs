/*
 * Adds two operations on the universe file at FilePathAndName: checking a typed entry number
 * against the stored entries, and importing a tab-separated text file as new entries. Both open
 * that file into the shared fields stream_1, write_access_1 and read_access_1, and call the
 * helpers RetrieveEntryNumber_3, GetNewEntryNumber and StoreAnEntrySimple_1 while it is open. The
 * import reads one header row that names the columns. Each later row becomes an Entry, and its
 * columns from index 3 on become date, numeric-with-units or text components. Problems are shown
 * in message boxes or in the text window and end the method early.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
	partial class Universe
	{
		/// <summary>
		/// The result flag is true only when the lookup reports the entry exists. Invalid text
		/// gives (false, 0, empty Entry, 0), and text such as "-5" gives (false, -5, empty Entry,
		/// 0), each after an alert.
		/// </summary>
		public async Task<(bool result, long entryNumber, Entry EntryToEdit, long entryStatusAttributePosition)> GetEditEntryNumber(EditEntryNumberWindow EditEntryNumberWindow1, TextBox the_text_window)
		{
			Entry EntryToEdit = new Entry();
			long entryStatusAttributePosition = 0;
			long entryNumberToEdit = 0;
			bool entryExists = false;
			bool isValidNumber = true;


			try
			{
				// The file is opened with OpenOrCreate into class fields rather than locals, and
				// those fields are disposed when these blocks end, including on the early return
				// below.
				using (stream_1 = new FileStream(this.FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
				{
					using (write_access_1 = new BinaryWriter(stream_1))
					{
						using (read_access_1 = new BinaryReader(stream_1))
						{

							try
							{
								// Convert.ToInt64 throws on non-numeric or out-of-range text, and
								// that is caught here to mark the number invalid.
								entryNumberToEdit = Convert.ToInt64(EditEntryNumberWindow1.EditEntryNumber.Text);
							}
							catch (Exception)
							{
								isValidNumber = false;
							}
							if (isValidNumber && entryNumberToEdit <= 0) isValidNumber = false;

							if (isValidNumber)
							{
								// If the lookup throws, entryExists stays false, so the "does not
								// exist" alert follows the development message.
								try
								{
									(entryExists, EntryToEdit, entryStatusAttributePosition) = await RetrieveEntryNumber_3(entryNumberToEdit, EntryToEdit, the_text_window);
								}
								catch (Exception)
								{
									MessageBox.Show("Problem while trying to verify validity of the Entry Number to edit.", "Development", MessageBoxButton.OK, MessageBoxImage.Information);
								}
								if (!entryExists)
								{
									MessageBox.Show($"Entry No. {entryNumberToEdit} does not exist as an Active Entry in this Universe.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
								}
							}
							else
							{
								MessageBox.Show("Invalid numeric value. Re-enter.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
							}
							return (entryExists, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
						}
					}
				}
			}
			catch (Exception ye)
			{
				MessageBox.Show(ye.Message);
				// Reached when opening the file fails; the number is still returned, though the
				// flag is false.
				return (false, entryNumberToEdit, EntryToEdit, entryStatusAttributePosition);
			}
		}



		/// <summary>
		/// Waits the given milliseconds, at most 65535 because of the ushort parameter, then
		/// returns 0.
		/// </summary>
		public async Task<int> Delayer_I(ushort delay_in_msec)
		{
			await Task.Delay(delay_in_msec);
			return 0;
		}



		/// <summary>
		/// Returns 0 on success, -1 when a line fails validation and -4 on any other exception;
		/// entries stored before an abort stay stored.
		/// </summary>
		public async Task<int> ImportSimpleFile_1(TextBox the_text_window, string file_path_and_name)
		{
			List<string> TheComponentNames = [];
			List<string> TheEntryContents = [];
			List<string> res = [];
			List<string> aTabular_File_row = [];
			List<string> header_string_list = [];
			List<string> value_string_list = [];
			List<string> fast_find_list = [];


			long line_number = 0;
			long number_of_lines_in_file = 0;
			decimal numeric_value;
			short max_number_of_components = 0;

			bool data_line_ready = false;

			string SingleLineFromTheFile = "";
			using StreamReader sr = new StreamReader(file_path_and_name);
			// Counts lines in a separate pass before reading, so progress can be a percentage; the
			// reported count subtracts one for the header.
			number_of_lines_in_file = File.ReadLines(file_path_and_name).Count();

			try
			{
				using (stream_1 = new FileStream(this.FilePathAndName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
				{
					using (write_access_1 = new BinaryWriter(stream_1))
					{
						using (read_access_1 = new BinaryReader(stream_1))
						{
							the_text_window.AppendText($"\n\nImporting File {Path.GetFileName(file_path_and_name)} with {number_of_lines_in_file - 1} lines.  \n");
							the_text_window.AppendText($"Working on It.......\n");
							the_text_window.Focus();
							the_text_window.Select(the_text_window.Text.Length, 0);

							SingleLineFromTheFile = "";
							while (true)
							{
								// line_number is the 1-based number of the line just read; it is used in
								// messages and progress. If the first read finds nothing, the file
								// is empty and has no header.
								line_number++;
								if ((SingleLineFromTheFile = sr.ReadLine()) == null)
								{
									if (line_number == 1)
									{
										MessageBox.Show("Missing Header Line at beginning of file.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
										return -1;
									}
									break;
								}
								if (line_number % 1000 == 0)
								{
									await Task.Delay(1);
									int progress = (int)((double)line_number / number_of_lines_in_file * 100);
									the_text_window.AppendText($"{progress}% Done\n");
									the_text_window.Focus();
									the_text_window.Select(the_text_window.Text.Length, 0);
								}

								aTabular_File_row.Clear();
								aTabular_File_row = SingleLineFromTheFile.Split((char)0x09).ToList();   //  (char)0x09 is a TAB character.


								// Fewer than three tab-separated fields aborts the whole import,
								// since both header and data rows need number, name and fast-find
								// columns.
								if (aTabular_File_row.Count() < 3)
								{
									MessageBox.Show($"Invalid csv line: less than 3 fields in line at line # {line_number}.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
									max_number_of_components = 0;
									return -1;
								}
								for (int i = 0; i < aTabular_File_row.Count; i++) aTabular_File_row[i] = aTabular_File_row[i].Trim(' ');
								// Each of the first three fields is split on spaces so the header
								// test can match the words separately, for example "Entry Number"
								// as two words.
								List<string> first_field = aTabular_File_row[0].Split(' ').ToList();
								for (int i = 0; i < first_field.Count(); i++) first_field[i] = first_field[i].Trim(' ');
								List<string> second_field = aTabular_File_row[1].Split(' ').ToList();
								for (int i = 0; i < second_field.Count(); i++) second_field[i] = second_field[i].Trim(' ');
								List<string> third_field = aTabular_File_row[2].Split(' ').ToList();
								for (int i = 0; i < third_field.Count(); i++) third_field[i] = third_field[i].Trim(' ');

								//-------------- Header Line

								if (first_field[0].ToLower() == "entry" && first_field[1].ToLower() == "number" && first_field.Count()        == 2 &&
									second_field[0].ToLower() == "entry" && second_field[1].ToLower() == "name"   && second_field.Count()       == 2 &&
									third_field[0].ToLower()  == "fast-find"                                      && third_field.Count()        == 1)
								{
									// A later header row replaces the column names, so following
									// rows are matched against it.
									header_string_list.Clear();
									// The header line.
									for (int i = 0; i < aTabular_File_row.Count; i++) // For the header line.
									{
										header_string_list.Add(aTabular_File_row[i]);
									}
									continue;  
									// Skip the rest of this iteration.  This was a header Line
								}

								//-------------- Do Entry

								if (long.TryParse(first_field[0], out _) || first_field[0] == "")
								{
									value_string_list.Clear();


									for (int i = 0; i < aTabular_File_row.Count(); i++)// For the data line.
									{
										value_string_list.Add(aTabular_File_row[i]);
										data_line_ready = true;
									}
								}
								else
								{
									MessageBox.Show($"Invalid Input Line # {line_number}.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
									return -1;
								}
								if (data_line_ready)
								{
									Entry TheEntry = new Entry();
									// A data row before any header fails here, because the header
									// list is still empty.
									if (header_string_list.Count() != value_string_list.Count())
									{
										MessageBox.Show($"Invalid Data Line or Header Line at line # {line_number} . The number of fields in the Header Line {header_string_list.Count()} must = the number of fields in the Data Line {value_string_list.Count()}.", "Abort",
														MessageBoxButton.OK, MessageBoxImage.Warning);
										return -1;
									}

									TheEntry.EntryNumber = GetNewEntryNumber();
									TheEntry.EntryName = value_string_list[1];
									TheEntry.FastFind = value_string_list[2];

									// Each column from index 3 is tried as a date, then as a
									// decimal, then kept as text. For example, headers "Weight",
									// "Units" over values "12.5", "kg" give NumericData("Weight",
									// 12.5, "kg").
									for (int i = 3; i < value_string_list.Count(); i++)
									{
										// Accepts month/day/year with either a 12-hour AM/PM time
										// or a 24-hour time, parsed with the invariant culture,
										// and stores the value as ticks.
										if (DateTime.TryParseExact(value_string_list[i], ["M/d/yyyy h:mm:ss tt", "M/d/yyyy H:mm:ss"], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
										{
											string column_header = header_string_list[i];
											TheEntry.theComponents.Add(new TheDateTime(column_header, result.Ticks));
											TheEntry.NumberOfComponents++;
										}
										else if (decimal.TryParse(value_string_list[i], out numeric_value))
										{
											string column_header = header_string_list[i];
											// The column after a number is taken as its units, so
											// the header there must read "Units", and the loop
											// then skips past it.
											i++;
											if (i >= header_string_list.Count || header_string_list[i].ToLower() != "units")
											{
												MessageBox.Show($"Header Line must contain the word \"Units\" above the Numeric Value units.", "Abort", MessageBoxButton.OK, MessageBoxImage.Warning);
												return -1;
											}
											TheEntry.theComponents.Add(new NumericData(column_header, numeric_value, value_string_list[i]));
											TheEntry.NumberOfComponents++;
										}
										else
										{
											string column_header = header_string_list[i];
											TheEntry.theComponents.Add(new TextData(column_header, value_string_list[i]));
											TheEntry.NumberOfComponents++;
										}
									}


									// Each row is stored as soon as it is built, without waiting
									// for the rest of the file.
									StoreAnEntrySimple_1(TheEntry);
									data_line_ready = false;
								}
								// Writes one marker per non-header row as a rough progress trace.
								the_text_window.AppendText(" >");
							}


						}
					}
				}
			}
			catch (Exception ye)
			{
				// The full exception text is written to the window rather than shown in a message
				// box.
				the_text_window.AppendText($"\nGeneral Abort Error during Import operation:\n{ye}\n\n");
				return -4;
			}

			the_text_window.AppendText($"\n\n\nFile {Path.GetFileName(file_path_and_name)} Imported.  Done.\n\n");
			the_text_window.Focus();
			the_text_window.Select(the_text_window.Text.Length, 0);

			// sr also has a using declaration, so it is disposed when the method returns,
			// including on the early returns above.
			sr.Close();
			return 0;

		}		
		
	}





}
