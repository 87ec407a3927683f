// Stand-in for the app's backend: the live chat hub (/chatHub) and the admin hub (/adminChatHub).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Braveno.Helper;
using Microsoft.AspNetCore.SignalR;

namespace Braveno.Server
{
    public class ChatHub : Hub
    {
        public static readonly ConcurrentDictionary<string, int> Connections = new ConcurrentDictionary<string, int>();

        readonly Store store;

        public ChatHub(Store store)
        {
            this.store = store;
        }

        int CallerId => Connections.TryGetValue(Context.ConnectionId, out int id) ? id : 0;

        public override Task OnConnectedAsync()
        {
            int.TryParse(Context.GetHttpContext()?.Request.Query["UserId"], out int userId);
            Connections[Context.ConnectionId] = userId;
            return base.OnConnectedAsync();
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            Connections.TryRemove(Context.ConnectionId, out _);
            return base.OnDisconnectedAsync(exception);
        }

        public async Task SendMessageToGroup(string group, string userId, string message, string userName, DateTime datetime, bool isGenricMessage)
        {
            Message saved;
            lock (store.Lock)
            {
                int.TryParse(group, out int roomId);
                int.TryParse(userId, out int senderId);
                saved = store.AddMessage(roomId, isGenricMessage ? 0 : senderId, isGenricMessage ? "" : userName, message, isGenricMessage, datetime);
                var member = store.FindRoom(roomId)?.Members.FirstOrDefault(x => x.UserId == senderId);
                if (member != null)
                {
                    member.LastReadMessageId = saved.Id;
                }
            }
            await Clients.Group(group).SendAsync(AppResource.ReceiveMessageText, saved.Text, saved.CreatedBy, group, saved.CreatedDate, saved.Id, saved.UserId.ToString()).ConfigureAwait(false);
        }

        public async Task JoinGroup(string groupID)
        {
            await Groups.AddToGroupAsync(Context.ConnectionId, groupID).ConfigureAwait(false);
            await Clients.All.SendCoreAsync(AppResource.GetGroupMemberCountText, MemberCount(groupID)).ConfigureAwait(false);
        }

        public Task GetGroupMemberCount(string roomId)
        {
            return Clients.Caller.SendCoreAsync(AppResource.GetGroupMemberCountText, MemberCount(roomId));
        }

        object[] MemberCount(string roomId)
        {
            lock (store.Lock)
            {
                int.TryParse(roomId, out int id);
                var room = store.FindRoom(id);
                var user = store.FindUser(CallerId);
                return new object[] { room == null ? 0 : room.ActiveMembers.Count, user?.UserName ?? "", room == null ? 0 : room.PromptId, CallerId };
            }
        }

        public async Task SendComment(string promptId, string comment, string userName, int showId)
        {
            Comment saved;
            int count;
            lock (store.Lock)
            {
                int.TryParse(promptId, out int id);
                saved = new Comment { Id = store.NextId(), PromptId = id, UserId = CallerId, UserName = userName, Text = comment ?? "", CreatedDate = DateTime.UtcNow };
                store.Comments.Add(saved);
                count = store.CommentCount(id);
            }
            await Clients.All.SendAsync(AppResource.UserCommentMessageText, promptId, saved.Text, userName, saved.Id).ConfigureAwait(false);
            await Clients.All.SendAsync(AppResource.UpdateCommentCounterText, count, promptId).ConfigureAwait(false);
        }

        public async Task PromptLiked(int promptId, int userId, bool like, int season, int episode, int showId)
        {
            int count;
            string likers;
            lock (store.Lock)
            {
                var prompt = store.FindPrompt(promptId);
                if (prompt == null)
                {
                    return;
                }
                prompt.LikerIds.Remove(userId);
                if (like)
                {
                    prompt.LikerIds.Add(userId);
                }
                count = prompt.LikerIds.Count;
                likers = string.Join(",", prompt.LikerIds);
            }
            await Clients.All.SendAsync(AppResource.LikeLiveCounterPromptText, count, likers, promptId).ConfigureAwait(false);
        }

        public async Task CommentLiked(int promptId, int userId, bool like, int season, int episode, int showId, int commentId)
        {
            int count;
            string likers;
            lock (store.Lock)
            {
                var comment = store.Comments.FirstOrDefault(x => x.Id == commentId);
                if (comment == null)
                {
                    return;
                }
                comment.LikerIds.Remove(userId);
                if (like)
                {
                    comment.LikerIds.Add(userId);
                }
                count = comment.LikerIds.Count;
                likers = string.Join(",", comment.LikerIds);
            }
            await Clients.All.SendAsync(AppResource.LikeLiveCounterCommentText, count, likers, commentId).ConfigureAwait(false);
        }

        public async Task SendToLikeChat(string Message, int RoomId, int userId, bool Like, bool DisLike, bool Heart, bool QuactionMark, bool Funnyemoji, int messageId, int promptId)
        {
            int reaction = Like ? 1 : DisLike ? 2 : Heart ? 3 : QuactionMark ? 4 : Funnyemoji ? 5 : 0;
            int total;
            int lastReaction;
            int lastUserId;
            lock (store.Lock)
            {
                var message = store.Messages.FirstOrDefault(x => x.Id == messageId);
                if (message == null)
                {
                    return;
                }
                message.Reactions.Remove(userId);
                if (reaction != 0)
                {
                    message.Reactions[userId] = reaction;
                    message.LastReaction = reaction;
                    message.LastReactionUserId = userId;
                }
                else if (message.LastReactionUserId == userId)
                {
                    var remaining = message.Reactions.LastOrDefault();
                    message.LastReaction = remaining.Value;
                    message.LastReactionUserId = remaining.Key;
                }
                total = message.Reactions.Count;
                lastReaction = message.LastReaction;
                lastUserId = message.LastReactionUserId;
            }
            await Clients.Group(RoomId.ToString()).SendAsync(AppResource.LikeLiveCounterText, lastUserId, total, messageId, lastReaction).ConfigureAwait(false);
        }
    }

    public class AdminChatHub : Hub
    {
    }
}
