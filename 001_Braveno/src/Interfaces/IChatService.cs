/*
 * Declares the real-time chat contract: set up the SignalR client, connect and disconnect, and
 * join a group. Once joined, a caller can send group messages, prompt comments, and reactions to
 * chat messages, prompts and comments, and request a count. IsConnected reports the state of the
 * link.
 */
using System;
using System.Threading.Tasks;

namespace Braveno.Interfaces
{
    public interface IChatService
    {
        bool IsConnected { get; }
        void InitializeSignalR();
        Task Connect();
        Task Disconnect();
        Task SendMessageToGroup(string group, string userId, string message, string userName, DateTime datetime, bool isGenricMessage);
        Task SendComment(string promptId, string comment, string userName, int showId);
        Task SendLikeToChat(string Message, int RoomId, int userId, bool Like, bool DisLike, bool Heart, bool QuactionMark, bool Funnyemoji, int messageId, int promptId);
        Task SendLikeToPrompt(int promptId, int userId, bool like, int season, int episode, int showId);
        Task CommentLiked(int promptId, int userId, bool like, int season, int episode, int showId, int commentId);
        Task JoinGroup(string groupID);
        Task GetCount();
    }
}
