/*
 * Imports a budget workbook. It opens the first visible sheet read-only, takes the year from cell
 * E1, checks the second row against the target DataTable's column names, and copies the remaining
 * rows into that table. Rows are read into lists indexed by zero-based column number, with padding
 * for empty cells the file omits. GetWorkSheetData fills the static document and workbook fields,
 * GetRowData reads them, and FreeResourses clears them, so rows can only be read inside ReadFile.
 * MatchRecords is a later, separate step that fills region and product ids from lookup
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SyraRix.Reports.BudgetManagement.DataAccess.DataSets;
using SyraRix.Reports.BudgetManagement.Utility.Exceptions;

namespace SyraRix.Reports.BudgetManagement.Utility
{
    internal class Utility
    {
        private static SpreadsheetDocument _excelFile;
        private static WorkbookPart _workbook;

        /// <summary>
        /// Returns the year; the finally block closes the document and clears the static fields
        /// even when a format check throws.
        /// </summary>
        public static int ReadFile(string fileName, ImportedData res)
        {
            var result = 0;
            SheetData data = null;
            try
            {
                data = GetWorkSheetData(fileName);
                var rows = data.Elements<Row>().ToList();

                // Zero-based indexes: A is 0, E is 4 and R is 17, so a row spans 18 columns.
                int firstColumnIndex = ConvertColumnNameToNumber("A");
                int lastColumnIndex = ConvertColumnNameToNumber("R");
                int budgetColumnIndex = ConvertColumnNameToNumber("E");
                ImportedData.DataDataTable importedData = res.Data;

                result = ReadYear(rows);
                CheckHeader(rows, firstColumnIndex, lastColumnIndex, budgetColumnIndex, importedData);
                ReadBody(rows, firstColumnIndex, lastColumnIndex, budgetColumnIndex, importedData);
            }
            finally
            {
                ReleaseObject(data);
                FreeResourses();
            }

            return result;
        }

        /// <summary>
        /// The year is the first four characters of E1 after trimming, so "2016 plan" gives 2016.
        /// An empty cell, fewer than four characters, non-digits or a year below 1900 all end as
        /// WrongFormatException.
        /// </summary>
        private static int ReadYear(List<Row> rows)
        {
            int year = 0;
            int budgetColumnNumber = ConvertColumnNameToNumber("E");
            List<string> row = GetRowData(rows[0]);
            if (string.IsNullOrEmpty(row[budgetColumnNumber]))
            {
                throw new WrongFormatException(Resource.ImportError_FirstRow);
            }

            try
            {
                year = Convert.ToInt32(row[budgetColumnNumber].Trim().Substring(0, 4),
                                       CultureInfo.InvariantCulture);
                if (year < 1900)
                {
                    // Thrown only so the catch below reports an out-of-range year with the same
                    // WrongYear message.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                throw new WrongFormatException(Resource.ImportError_WrongYear);
            }
            return year;
        }

        /// <summary>
        /// Each header cell from A to R except E must be non-empty and must equal, ignoring case,
        /// the DataTable column at the same index; the E header may hold anything. This ties the
        /// sheet layout to the DataTable's column order.
        /// </summary>
        private static void CheckHeader(List<Row> rows, int firstColumnIndex, int lastColumnIndex, int budgetColumnIndex,
                                        ImportedData.DataDataTable result)
        {
            List<string> row = GetRowData(rows[1]);
            for (int i = firstColumnIndex; i <= lastColumnIndex; i++)
            {
                bool isMatched = true;
                if (i != budgetColumnIndex && !string.IsNullOrEmpty(row[i]))
                {
                    isMatched = result.Columns[i].ColumnName.ToUpper().Trim().Equals(row[i].ToUpper());
                }
                else if (i != budgetColumnIndex)
                {
                    isMatched = false;
                }

                if (!isMatched)
                {
                    // The message names the expected column and the text found, or the EmptyCell
                    // text when the cell is blank.
                    throw new WrongFormatException(string.Format(Resource.ImportError_SecondRow,
                                    result.Columns[i].ColumnName, string.IsNullOrEmpty(row[i]) ? Resource.EmptyCell : row[i]));
                }
            }
        }

        /// <summary>
        /// Data starts at the third row; rows that are blank or have nothing in E are skipped.
        /// </summary>
        private static void ReadBody(List<Row> rows, int firstColumnIndex, int lastColumnIndex, int budgetColumnIndex,
                                     ImportedData.DataDataTable result)
        {
            for (int rowIndex = 2; rowIndex < rows.Count; rowIndex++)
            {
                List<string> row = GetRowData(rows[rowIndex]);
                if (IsRowEmpty(row) || string.IsNullOrEmpty(row[budgetColumnIndex]))
                {
                    continue;
                }

                // Values are built in DataTable column order: A, B and D as text, C and E to R as
                // numbers, 18 in all. Numbers are parsed with the invariant culture because stored
                // cell values use a dot as the decimal point. An empty or non-numeric cell in
                // those columns throws FormatException and stops the import.
                var rowData = new List<object>();
                rowData.Add(row[0]);
                rowData.Add(row[1]);
                rowData.Add(Convert.ToDouble(row[2], CultureInfo.InvariantCulture));
                rowData.Add(row[3]);
                for (int cellIndex = budgetColumnIndex; cellIndex <= lastColumnIndex; cellIndex++)
                {
                    rowData.Add(Convert.ToDouble(row[cellIndex], CultureInfo.InvariantCulture));
                }
                result.Rows.Add(rowData.ToArray());
            }
        }

        private static bool MatchRow(Dictionary<string, KeyValuePair<int, string>> mapping, DataRow row,
                                    string value, string idColName, string nameColName)
        {
            if (mapping.ContainsKey(value))
            {
                var pair = mapping[value];
                row[idColName] = pair.Key;
                row[nameColName] = pair.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// For each row, looks up the uppercased region name and the key "SPECNAME PACKSIZE
        /// PACKTYPE", each part trimmed and uppercased, then writes the mapped id and name into the
        /// row. Rows with no match keep their values. Lookups use the dictionaries' own comparers,
        /// so default-comparer keys must be uppercase.
        /// </summary>
        public static void MatchRecords(ImportedData initialData, Dictionary<string, KeyValuePair<int, string>> regionMapping, Dictionary<string, KeyValuePair<int, string>> skuMapping)
        {
            string value;
            foreach (ImportedData.DataRow row in initialData.Data.Rows)
            {
                value = row.REGNAME.ToUpper();
                MatchRow(regionMapping, row, value, initialData.Data.Region_idColumn.ColumnName,
                                    initialData.Data.Region_nameColumn.ColumnName);

                value = string.Format("{0} {1} {2}", row.SPECNAME.Trim().ToUpper(),
                                      row.PACKSIZE.ToString().Trim().ToUpper(), row.PACKTYPE.Trim().ToUpper());
                MatchRow(skuMapping, row, value, initialData.Data.Product_IdColumn.ColumnName,
                                    initialData.Data.ProductNameColumn.ColumnName);
            }
        }

        private static SheetData GetWorkSheetData(string fileName)
        {
            _excelFile = SpreadsheetDocument.Open(fileName, false);
            _workbook = _excelFile.WorkbookPart;
            // Visible sheets have no State attribute; First throws if every sheet is hidden.
            Sheet sheet = _workbook.Workbook.Descendants<Sheet>().First(s => s.State == null);
            var worksheetPart = (WorksheetPart)_workbook.GetPartById(sheet.Id);

            SheetData data = worksheetPart.Worksheet.Elements<SheetData>().First();
            return data;
        }

        private static string GetColumnName(string cellReference)
        {
            var regex = new Regex("[A-Za-z]+");
            Match match = regex.Match(cellReference);
            return match.Value;
        }

        /// <summary>
        /// Reads the letters right to left as base-26 digits, counting the last letter from 0 and
        /// the others from 1, which gives a zero-based index: "AB" is 1 + 1×26 = 27. Anything other
        /// than uppercase letters throws ArgumentException.
        /// </summary>
        private static int ConvertColumnNameToNumber(string columnName)
        {
            var alpha = new Regex("^[A-Z]+$");
            if (!alpha.IsMatch(columnName))
            {
                throw new ArgumentException();
            }

            char[] colLetters = columnName.ToCharArray();
            Array.Reverse(colLetters);

            int resultStart = 0;
            for (int i = 0; i < colLetters.Length; i++)
            {
                char letter = colLetters[i];
                int current = i == 0 ? letter - 65 : letter - 64;
                resultStart += current * (int)Math.Pow(26, i);
            }

            return resultStart;
        }

        /// <summary>
        /// Because stored rows omit empty cells, a blank cell is yielded for each skipped column,
        /// so a cell's position in the sequence equals its column index. Cells A1 and D1 yield A,
        /// blank, blank, D. Nothing is added after the last stored cell, so a row can end before
        /// column R.
        /// </summary>
        private static IEnumerator<Cell> GetExcelCellEnumerator(Row row)
        {
            int currentCount = 0;
            foreach (Cell cell in row.Descendants<Cell>())
            {
                string columnRef = GetColumnName(cell.CellReference);
                int columnNumber = ConvertColumnNameToNumber(columnRef);

                while (currentCount < columnNumber)
                {
                    var emptyCell = new Cell
                    {
                        DataType = null,
                        CellValue = new CellValue(string.Empty)
                    };
                    yield return emptyCell;
                    currentCount++;
                }

                yield return cell;
                currentCount++;
            }
        }

        private static List<string> GetRowData(Row row)
        {
            var rowData = new List<string>();
            IEnumerator<Cell> cells = GetExcelCellEnumerator(row);

            while (cells.MoveNext())
            {
                Cell cell = cells.Current;
                // Relies on _workbook from GetWorkSheetData to resolve shared strings.
                var cellValue = ReadExcelCell(cell, _workbook).Trim();

                rowData.Add(cellValue);
            }

            return rowData;
        }

        private static string ReadExcelCell(Cell cell, WorkbookPart workbookPart)
        {
            CellValue resultCell = cell.CellValue;
            string result = (resultCell == null)
                                ? cell.InnerText
                                : resultCell.Text;
            // For shared-string cells the stored value is an index into the shared string table,
            // so 3 selects the fourth item. Padding cells have no DataType and read as empty.
            if (cell.DataType != null && cell.DataType == CellValues.SharedString)
            {
                result = workbookPart.SharedStringTablePart.SharedStringTable
                                            .Elements<SharedStringItem>().ElementAt(
                                                Convert.ToInt32(cell.CellValue.Text)).InnerText;
            }

            return (result ?? string.Empty).Trim();
        }

        private static void FreeResourses()
        {
            if (_workbook != null)
            {
                ReleaseObject(_workbook);
            }

            if (_excelFile != null)
            {
                _excelFile.Close();
                ReleaseObject(_excelFile);
            }

            _workbook = null;
            _excelFile = null;
        }

        /// <summary>
        /// Leaves obj untouched; any non-null argument forces a full garbage collection and waits
        /// for finalizers.
        /// </summary>
        private static void ReleaseObject(object obj)
        {
            if (obj != null)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// True when no cell has text, including a row with no cells.
        /// </summary>
        private static bool IsRowEmpty(List<string> row)
        {
            bool result = row.Any(v => !string.IsNullOrEmpty(v));
            return !result;
        }
    }
}
