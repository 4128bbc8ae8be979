/*
 * Whether a server request worked; ServerMgr sets R_ERROR on a network error or an unparsable
 * reply.
 */
namespace server
{
    public enum ResultRequest
    {
        R_SUCCESS,
        R_ERROR
    }
}
