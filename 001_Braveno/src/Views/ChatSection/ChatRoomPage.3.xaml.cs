using Braveno.Models;
using Braveno.Services;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Braveno.Views.ChatSection
{
    public partial class ChatRoomPage : ContentPage
    {
    }
}
