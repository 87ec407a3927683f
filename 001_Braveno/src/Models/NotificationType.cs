/*
 * Numbering starts at 1, so default(NotificationType), which is 0, matches no named member.
 */
namespace Braveno.Models
{
    public enum NotificationType
    {
        GroupInvitationRequest = 1,
        InvitationAccepted = 2,
        PostReaction = 3,
        AddedToGroup = 4,
        InvitationRejected = 5,
        RemovedFromGroup = 6,
        GroupHasDeleted = 7,
        GroupHasLeft = 8
    }
}
