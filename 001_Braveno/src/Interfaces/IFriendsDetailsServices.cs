/*
 * Declares one call that saves a nickname for a friend; FriendPageViewModel accepts its result
 * only when StatusCode is 200.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using System.Threading.Tasks;

namespace Braveno.Interfaces
{
    public interface IFriendsDetailsServices
    {
        Task<SetFriendNickNameResponse> SetNickNameForFriend(SetNickNameRequest setNickNameRequest);
    }
}
