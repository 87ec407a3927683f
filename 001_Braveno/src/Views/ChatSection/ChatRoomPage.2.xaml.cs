/*
 * Adds to the chat room page a check for whether a friend's name contains the search box text,
 * ignoring letter case.
 */
using System;
using System.Linq;
using System.Net.Http;

using Braveno.Controls;
using Braveno.Models;
using Braveno.ViewModel;


using Microsoft.AspNetCore.SignalR.Client;

using Newtonsoft.Json;


using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.Views.ChatSection
{
    public partial class ChatRoomPage : ContentPage
    {
        /// <summary>
        /// Both strings are lowercased before Contains, so typing "AN" matches a friend named
        /// "Dan".
        /// </summary>
        bool MatchesSearchText(FriendListModel x) => x.FriendName.ToLower().Contains(searchText.Text.ToLower());
    }
}
