/*
 * Defines a list-view row that carries an extra id string alongside its visible cells.
 */
using System.Windows.Forms;

namespace Tankowanie
{
	public class ListViewItemId : ListViewItem
	{
		public string id;
		public ListViewItemId(string AId, string[] ASubItems) :base(ASubItems)
		{
			id = AId;
		}
	}
}
