// Stand-in for Tacticsoft's TableView: a list that pulls its rows from an ITableViewDataSource. Setting the data
// source or ReloadData asks for the row count and a cell for every row (there is no screen, so every row counts
// as visible), parents the cells under the table, and keeps the cells of the previous load in a reuse pool by
// reuseIdentifier. There is no layout: row heights and scrollY are not used for placement. Like the library's, it
// sits on a ScrollRect, which a view reads from it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tacticsoft
{
	[RequireComponent(typeof(ScrollRect))]
	public class TableView : MonoBehaviour
	{
		ITableViewDataSource m_dataSource;
		readonly Dictionary<int, TableViewCell> m_visibleCells = new Dictionary<int, TableViewCell>();
		readonly Dictionary<string, Queue<TableViewCell>> m_reusableCells = new Dictionary<string, Queue<TableViewCell>>();

		/// <summary>Setting the data source reloads the table.</summary>
		public ITableViewDataSource dataSource
		{
			get { return m_dataSource; }
			set
			{
				m_dataSource = value;
				ReloadData();
			}
		}

		public float scrollY { get; set; }

		/// <summary>A pooled cell of that identifier, or null when none is left (the caller then makes one).</summary>
		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			Queue<TableViewCell> pool;
			if (reuseIdentifier == null || !m_reusableCells.TryGetValue(reuseIdentifier, out pool))
				return null;
			while (pool.Count > 0)
			{
				TableViewCell cell = pool.Dequeue();
				if (cell != null)
					return cell;
			}
			return null;
		}

		/// <summary>The live cell of a row, or null.</summary>
		public TableViewCell GetCellAtRow(int row)
		{
			TableViewCell cell;
			return m_visibleCells.TryGetValue(row, out cell) && cell != null ? cell : null;
		}

		/// <summary>Puts the current cells back in the pool and asks the data source for every row again.</summary>
		public void ReloadData()
		{
			List<TableViewCell> previous = new List<TableViewCell>(m_visibleCells.Values);
			m_visibleCells.Clear();
			foreach (TableViewCell cell in previous)
				StoreCellForReuse(cell);
			if (m_dataSource == null)
				return;
			int rows = m_dataSource.GetNumberOfRowsForTableView(this);
			for (int row = 0; row < rows; row++)
			{
				TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
				if (cell == null)
					continue;
				cell.transform.SetParent(transform, false);
				cell.gameObject.SetActive(true);
				m_visibleCells[row] = cell;
			}
		}

		void StoreCellForReuse(TableViewCell cell)
		{
			if (cell == null)
				return;
			cell.gameObject.SetActive(false);
			Queue<TableViewCell> pool;
			if (!m_reusableCells.TryGetValue(cell.reuseIdentifier, out pool))
			{
				pool = new Queue<TableViewCell>();
				m_reusableCells[cell.reuseIdentifier] = pool;
			}
			pool.Enqueue(cell);
		}
	}
}
