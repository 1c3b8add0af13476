/*
 * Defines search-term value holders under one abstract base: a decimal lower/upper pair, a long
 * entry-number lower/higher pair, a text string and a date range. Most types only store the values
 * passed in. The date type parses two strings into tick counts in its constructor and shows an
 * error dialog when a string fails to parse.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Garredex
{
#region Search Terms (not visible type things)
    abstract class SearchTerms
    {
        // There will be four types of search term
        public char SearchTermType { get; set; } = 'z';
        protected SearchTerms()
        {
        }
    }
    class NumericSearchTerm : SearchTerms
    {
        public decimal NumericLower { get; set; } = 0.0M;
        public decimal NumericUpper { get; set; } = 0.0M;
        public NumericSearchTerm(decimal numericLower, decimal numericUpper)
        {
            this.NumericLower = numericLower;
            this.NumericUpper = numericUpper;
        }
        public NumericSearchTerm()
        {

        }
    }
    class EntryNumberSearchTerm : SearchTerms
    {
        public long EntryNumberLower { get; set; }
        public long EntryNumberHigher { get; set; }
        public EntryNumberSearchTerm(long entryNumberLower, long entryNumberHigher)
        {
            this.EntryNumberLower = entryNumberLower;
            this.EntryNumberHigher = entryNumberHigher;
        }
    }
    class TextSearchTerm : SearchTerms
    {
        public string TextContent { get; set; } = "";
        public TextSearchTerm(string textContent)
        {
            this.TextContent = textContent;
        }
    }
    class DateTimeSearchTerm : SearchTerms
    {
        public long DateTimeTicksFrom { get; set; }
        public long DateTimeTicksTo { get; set; }
        /// <summary>
        /// TryParse fills these in the constructor and sets them to DateTime.MinValue when parsing
        /// fails.
        /// </summary>
        public DateTime dtFrom;
        public DateTime dtTo;
        public string dateStringFrom;
        public string dateStringTo;
        public DateTimeSearchTerm(string aDateStringFrom, string aDateStringTo)
        {
            // The to-date is parsed only after the from-date parses, so a bad from-string leaves
            // both tick properties at 0 and shows one dialog.
            if (DateTime.TryParse(aDateStringFrom, out dtFrom))
            {
                this.DateTimeTicksFrom = dtFrom.Ticks;
                if (DateTime.TryParse(aDateStringTo, out dtTo))
                {
                    this.DateTimeTicksTo = dtTo.Ticks;
                }
                else
                {
                    // Reached when the from-date parsed but the to-date did not, so
                    // DateTimeTicksFrom keeps its value while DateTimeTicksTo stays 0.
                    MessageBox.Show("Invalid date format.", "Invalid Date",
                         MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MessageBox.Show("Invalid date format.", "Invalid Date",
                     MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
#endregion

}
