using UnityEngine;

namespace MyLibrary_CSVLoad {
	/// <summary>
	/// Reads CSV text assets from Resources into a table of rows and columns.
	/// </summary>
	public class MyCSVLoad {
		/// <summary>
		/// Turns each mark into a line break.
		/// </summary>
		public static string _TextReplacement (string strText, char cMark) {
			return strText.Replace (cMark, '\n');
		}

		/// <summary>
		/// Loads Resources/strPath as string[row, column]; a short row's missing cells are empty.
		/// </summary>
		public static string[,] _LoadCSV (string strPath) {
			TextAsset	taCSV		= Resources.Load (strPath) as TextAsset;
			string[]	strArrLines	= taCSV.text.Replace ("\r", "").Split (new char[]{ '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			int			iColumns	= 0;
			foreach (string strLine in strArrLines) {
				iColumns = System.Math.Max (iColumns, strLine.Split (',').Length);
			}

			string[,] strArrCSV = new string[strArrLines.Length, iColumns];
			for (int i = 0; i < strArrLines.Length; i++) {
				string[] strArrCells = strArrLines[i].Split (',');
				for (int j = 0; j < iColumns; j++) {
					strArrCSV[i, j] = j < strArrCells.Length ? strArrCells[j] : string.Empty;
				}
			}
			return strArrCSV;
		}
	}
}
