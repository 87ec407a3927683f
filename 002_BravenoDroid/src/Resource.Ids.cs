/*
 * Integer resource ids grouped by kind in nested partial classes of Resource, so other partial
 * declarations of the same classes can add members.
 */
namespace Braveno.Droid
{
	public partial class Resource
	{
		public partial class Drawable
		{
			public const int appicon = 2131230720;
			public const int braveno = 2131230721;
			public const int notification_icon_small = 2131230722;
		}

		public partial class Id
		{
			public const int VideoView = 2131361792;
		}

		public partial class Layout
		{
			public const int activity_splash = 2131558400;
		}

		public partial class Raw
		{
			public const int splash = 2131755008;
		}
	}
}
