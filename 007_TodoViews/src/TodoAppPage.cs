/*
 * Empty subclass of PhoneApplicationPage that adds no members.
 */
using Microsoft.Phone.Controls;

namespace Todo.Views
{
	public class TodoAppPage : PhoneApplicationPage
	{
	}
}
