using SimpleJSON;

namespace server
{
    /// <summary>
    /// A server reply: whether the request worked, and the reply's "result".
    /// </summary>
    public class DataStruct
    {
        public ResultRequest resultRequest;
        public JSONNode result;
    }
}
