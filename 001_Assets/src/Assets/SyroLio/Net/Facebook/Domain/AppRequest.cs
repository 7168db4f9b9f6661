/*
 * Plain holder for one received app request: its data payload, the request's object id and the
 * sender's id.
 */
namespace SyroLio.Net.Facebook.Domain
{
    public sealed class AppRequest
    {
        public string Data;
        public string ObjectId;
        public string SenderId;

        public AppRequest(string data, string objectId, string senderID)
        {
            Data = data;
            ObjectId = objectId;
            SenderId = senderID;
        }
    }
}
