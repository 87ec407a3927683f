/*
 * Wraps the Community Toolkit's XCT.Init call in an instance method named CallInit.
 */
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Helpers;
using System.Resources;

namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
