// Stand-in for the app's backend: everything it knows, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Braveno.Server
{
    public class User
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string BirthDate { get; set; }
        public string Horoscope { get; set; }
        public string Generation { get; set; }
        public string Region { get; set; }
        public string FederalRegion { get; set; }
        public string Country { get; set; }
        public string Location { get; set; }
        public bool IsActive { get; set; }
        public string DeviceId { get; set; }
        public string DevicePlatform { get; set; }
        public string Token { get; set; }
        public string Otp { get; set; }

        public int Age
        {
            get
            {
                DateTime birthDate;
                if (!DateTime.TryParse(BirthDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out birthDate))
                {
                    return 0;
                }
                int age = DateTime.UtcNow.Year - birthDate.Year;
                return DateTime.UtcNow.Date < birthDate.AddYears(age) ? age - 1 : age;
            }
        }
    }

    public class Country
    {
        public int Id { get; set; }
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
    }

    public class Show
    {
        public int Id { get; set; }
        [JsonProperty("Show")]
        public string Name { get; set; }
        public string Platform { get; set; }
        public string ShowType { get; set; }
        public int Tvdbid { get; set; }
        public string PosterPath { get; set; }
        public List<string> Genres { get; set; } = new List<string>();
        public bool Featured { get; set; }
        public bool StaffPick { get; set; }
        public bool Trending { get; set; }
        public List<Season> Seasons { get; set; } = new List<Season>();
    }

    public class Season
    {
        [JsonProperty("Season")]
        public int Number { get; set; }
        public List<Episode> Episodes { get; set; } = new List<Episode>();
    }

    public class Episode
    {
        [JsonProperty("Episode")]
        public int Number { get; set; }
        public string EpisodeName { get; set; }
        public string OverView { get; set; }
        public List<CataloguePrompt> Prompts { get; set; } = new List<CataloguePrompt>();
    }

    public class CataloguePrompt
    {
        public string PromptType { get; set; }
        public string Prompt { get; set; }
        public string HyperlinkText { get; set; }
        public string PromptHyperlink { get; set; }
    }

    public class Prompt
    {
        public int Id { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string EpisodeName { get; set; }
        public string OverView { get; set; }
        public string Text { get; set; }
        public string PromptType { get; set; }
        public string UserName { get; set; }
        public bool IsGeneric { get; set; }
        public string HyperlinkText { get; set; }
        public string PromptHyperlink { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<int> LikerIds { get; } = new List<int>();
    }

    public class Comment
    {
        public int Id { get; set; }
        public int PromptId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Text { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<int> LikerIds { get; } = new List<int>();
    }

    public class Friendship
    {
        public int RequestUserId { get; set; }
        public int ReceivedUserId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class Watched
    {
        public int UserId { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string EpisodeName { get; set; }
    }

    public class RoomMember
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public bool HasLeft { get; set; }
        public int LastReadMessageId { get; set; }
    }

    public class Room
    {
        public int Id { get; set; }
        public int PromptId { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string Author { get; set; }
        public int RoomSize { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<RoomMember> Members { get; } = new List<RoomMember>();

        public List<RoomMember> ActiveMembers => Members.Where(x => !x.HasLeft).ToList();

        public bool IsFull => ActiveMembers.Count >= RoomSize;

        public int MinutesLeftToJoin => Math.Max(0, Store.JoinWindowMinutes - (int)(DateTime.UtcNow - CreatedDate).TotalMinutes);
    }

    public class Message
    {
        public int Id { get; set; }
        public int RoomId { get; set; }
        public int UserId { get; set; }
        public string CreatedBy { get; set; }
        public string Text { get; set; }
        public bool IsGeneric { get; set; }
        public DateTime CreatedDate { get; set; }
        public Dictionary<int, int> Reactions { get; } = new Dictionary<int, int>();
        public int LastReaction { get; set; }
        public int LastReactionUserId { get; set; }
    }

    public class Invite
    {
        public int SenderUserId { get; set; }
        public int ReceiverUserId { get; set; }
        public int RoomId { get; set; }
        public int PromptId { get; set; }
    }

    public class Report
    {
        public int ReportBy { get; set; }
        public int ReportedUserId { get; set; }
        public int MessageId { get; set; }
        public int RoomId { get; set; }
        public string Message { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class ShowRequest
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string ShowName { get; set; }
    }

    public class Store
    {
        public const int JoinWindowMinutes = 60;

        public readonly object Lock = new object();
        public List<User> Users { get; } = new List<User>();
        public List<Country> Countries { get; }
        public List<Show> Shows { get; }
        public List<Prompt> Prompts { get; } = new List<Prompt>();
        public List<Comment> Comments { get; } = new List<Comment>();
        public List<Friendship> Friendships { get; } = new List<Friendship>();
        public Dictionary<(int UserId, int FriendId), string> Nicknames { get; } = new Dictionary<(int, int), string>();
        public HashSet<(int UserId, int ShowId)> WatchList { get; } = new HashSet<(int, int)>();
        public List<Watched> Watched { get; } = new List<Watched>();
        public List<Room> Rooms { get; } = new List<Room>();
        public List<Message> Messages { get; } = new List<Message>();
        public List<Invite> Invites { get; } = new List<Invite>();
        public List<Report> Reports { get; } = new List<Report>();
        public List<ShowRequest> ShowRequests { get; } = new List<ShowRequest>();
        public List<string> ToxicWords { get; } = new List<string> { "idiot", "stupid", "hate", "moron", "loser" };
        public bool NightfallIsPreventing { get; set; } = true;

        int nextId = 1;

        public Store(string dataDirectory)
        {
            Countries = JsonConvert.DeserializeObject<List<Country>>(File.ReadAllText(Path.Combine(dataDirectory, "countries.json")));
            Shows = JsonConvert.DeserializeObject<List<Show>>(File.ReadAllText(Path.Combine(dataDirectory, "shows.json")));
            foreach (var show in Shows)
            {
                foreach (var season in show.Seasons)
                {
                    foreach (var episode in season.Episodes)
                    {
                        foreach (var prompt in episode.Prompts)
                        {
                            Prompts.Add(new Prompt
                            {
                                Id = NextId(),
                                ShowId = show.Id,
                                Season = season.Number,
                                Episode = episode.Number,
                                EpisodeName = episode.EpisodeName,
                                OverView = episode.OverView,
                                Text = prompt.Prompt,
                                PromptType = prompt.PromptType,
                                UserName = "Braveno",
                                IsGeneric = prompt.Prompt == null,
                                HyperlinkText = prompt.HyperlinkText,
                                PromptHyperlink = prompt.PromptHyperlink,
                                CreatedDate = DateTime.UtcNow
                            });
                        }
                    }
                }
            }
        }

        public int NextId() => nextId++;

        public User FindUser(int id) => Users.FirstOrDefault(x => x.Id == id);

        public Show FindShow(int id) => Shows.FirstOrDefault(x => x.Id == id);

        public Show FindShow(string name) => Shows.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        public Room FindRoom(int id) => Rooms.FirstOrDefault(x => x.Id == id);

        public Prompt FindPrompt(int id) => Prompts.FirstOrDefault(x => x.Id == id);

        public bool AreFriends(int first, int second) =>
            Friendships.Any(x => (x.RequestUserId == first && x.ReceivedUserId == second) || (x.RequestUserId == second && x.ReceivedUserId == first));

        public List<User> FriendsOf(int userId) =>
            Users.Where(x => x.Id != userId && AreFriends(userId, x.Id)).OrderBy(x => x.UserName, StringComparer.OrdinalIgnoreCase).ToList();

        public string NicknameOf(int userId, int friendId) =>
            Nicknames.TryGetValue((userId, friendId), out string nickname) ? nickname : null;

        public Room ActiveRoomOf(int userId, int showId, int season, int episode) =>
            Rooms.LastOrDefault(x => x.ShowId == showId && x.Season == season && x.Episode == episode && x.ActiveMembers.Any(m => m.UserId == userId));

        public Room OpenRoomFor(int promptId) =>
            Rooms.LastOrDefault(x => x.PromptId == promptId && !x.IsFull && x.MinutesLeftToJoin > 0);

        public int CommentCount(int promptId) => Comments.Count(x => x.PromptId == promptId);

        public bool IsToxic(string text) =>
            !string.IsNullOrEmpty(text) && ToxicWords.Any(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);

        public int Unread(Room room, int userId)
        {
            var member = room.Members.FirstOrDefault(x => x.UserId == userId);
            int lastRead = member == null ? 0 : member.LastReadMessageId;
            return Messages.Count(x => x.RoomId == room.Id && x.Id > lastRead && x.UserId != userId && x.UserId != 0);
        }

        public Message AddMessage(int roomId, int userId, string createdBy, string text, bool isGeneric, DateTime createdDate)
        {
            var message = new Message
            {
                Id = NextId(),
                RoomId = roomId,
                UserId = userId,
                CreatedBy = createdBy ?? "",
                Text = text ?? "",
                IsGeneric = isGeneric,
                CreatedDate = createdDate.Kind == DateTimeKind.Utc ? createdDate : DateTime.UtcNow
            };
            Messages.Add(message);
            return message;
        }
    }
}
