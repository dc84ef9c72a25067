// Stand-in for Tacticsoft's TableViewCell (with the project's local SetRowNumber): a row of a TableView,
// pooled for reuse under its reuseIdentifier.
using UnityEngine;

namespace Tacticsoft
{
	public class TableViewCell : MonoBehaviour
	{
		/// <summary>The pool the cell goes back to; by default the name of its class.</summary>
		public virtual string reuseIdentifier
		{
			get { return GetType().Name; }
		}

		/// <summary>Called by the data sources when they give the cell a row; cells override it to show the row.</summary>
		public virtual void SetRowNumber(int rowNumber)
		{
		}
	}
}
