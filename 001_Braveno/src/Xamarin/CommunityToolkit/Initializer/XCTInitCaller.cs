/*
 * Wraps the Community Toolkit's Helpers.XCT.Init call in an instance method.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;

namespace Xamarin.CommunityToolkit.Initializer
{
	internal sealed class XCTInitCaller
	{
		public void CallInit() => Helpers.XCT.Init();
	}
}
