/*
 * Summary holding a name, ids and an ObservableCollection of item rows; the collection reports
 * adds and removes, but its property setter raises no notification.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace Braveno.Models
{
    public class LeavePostChatSummaryModel : BindableObject
	{
		public string Name { get; set; }

		public int Id { get; set; }

		public int UserId { get; set; }

		public ObservableCollection<LeavePostChatItemsModel> LeavePostChatItemsModelsList { get; set; }
	}
	public class LeavePostChatItemsModel : BindableObject
	{
		public string ItemName { get; set; }
	}
}
