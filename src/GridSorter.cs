using System;
using System.Collections;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Handles sorting for one or more data columns in "registered" in the sorter.
	/// </summary>
	public class GridSorter
	{
		/// <summary>
		/// Comparer that will do a strcmp on string columns
		/// </summary>
		private class GridStringComparer : IComparer 
		{
			private int _Col;
			/// <summary>
			/// The column index must be in range for every row, and that column must hold strings
			/// or null. Any other type throws InvalidCastException during Sort.
			/// </summary>
			public GridStringComparer(int col) 
			{
				_Col = col;
			}
			public int Compare(object x, object y) 
			{
				// Each row is stored as {key, columns}, so element [1] is the column array.
				var s1 = (string)((object[])((object[])x)[1])[_Col];
				var s2 = (string)((object[])((object[])y)[1])[_Col];
				// Case-insensitive and culture-sensitive. Null sorts before any string.
				return string.Compare(s1, s2, true);
			}
		}

		private ArrayList _List;

		public GridSorter()
		{
			Reset();
		}//Constructor GridSorter

		/// <summary>
		/// Add a row of columns for sorting.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="columns"></param>
		public void Add(object key, object[] columns) 
		{
			_List.Add(new object[] {key, columns});
		}//Add

		/// <summary>
		/// Do a case-insensitive sort of the given string column
		/// </summary>
		/// <param name="col">the index in registered columns to sort by</param>
		public void StringSort(int col) 
		{
			// ArrayList.Sort is not stable, so rows with equal keys may change their relative
			// order.
			_List.Sort(new GridStringComparer(col));
		}//StringSort
		
		/// <summary>
		/// The quantity, in objects of registered columns of all the columns 
		/// added to the sorter. 
		/// </summary>
		public int Count 
		{
			get 
			{
				return _List.Count;
			}
		}//Count property
		
		/// <summary>
		/// retrieve the result at Index [0..Count-1]
		/// </summary>
		/// <param name="i"></param>
		/// <param name="key"></param>
		/// <param name="columns"></param>
		public void Result(int i, out object key, out object[] columns) 
		{
			// i must be in 0..Count-1, otherwise ArgumentOutOfRangeException is thrown.
			object[] row = (object[]) _List[i];
			key = row[0];
			columns = (object[]) row[1];
		}//Result

		/// <summary>
		/// Reset the sorter, dropping all rows
		/// </summary>
		public void Reset() 
		{
			// Replaces the list instead of clearing it.
			_List = new ArrayList();
		}//Reset
	}//class GridSorter
}//namespace Torrimex.Obdatra.Applications.Chart
